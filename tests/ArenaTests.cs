// The game's jobs (../shared/DESIGN.md) and the rules they rest on, driven through the arena that the example builds.
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Each test gets a fresh instance, so the constructor resets the stub engine, rebuilds the arena
/// and steps once, running Awake and Start; tests begin at Time.time 0.02.
/// </summary>
public class ArenaTests
{
    public ArenaTests()
    {
        Loop.Reset();
        Arena.Build();
        Loop.Step();
    }

    /// <summary>
    /// Steps until the first step time at or past until.
    /// </summary>
    static void Run(float until)
    {
        while (Time.time < until) Loop.Step();
    }

    /// <summary>
    /// Throws when the path is not in play, so absence checks call Find directly.
    /// </summary>
    static T Get<T>(string path) { return GameObject.Find(path).GetComponent<T>(); }

    /// <summary>
    /// The bar's fill is read from the WakBar's x scale.
    /// </summary>
    static float Bar { get { return GameObject.Find("WakBar").transform.localScale.x; } }

    static void Touch(string receiver, string other)
    {
        GameObject.Find(receiver).SendMessage("OnTriggerEnter2D", Get<Collider2D>(other));
    }

    static void Collide(string message)
    {
        GameObject.Find("Platform").SendMessage(message, new Collision2D { gameObject = GameObject.Find("Player1(Clone)") });
    }

    // Player 1 strikes high, and at time t its weapon enters the receiver.
    static void Strike(string receiver, float t)
    {
        // Pressing 0.1 s early keeps the 0.3 s weapon out at t; Touch would throw on an inactive
        // weapon, since Find misses it.
        Run(t - 0.1f);
        Input.axes["attack_high_1"] = 1;
        Run(t);
        Touch(receiver, "Player1(Clone)/Weapon");
        // Released so the next Strike counts as a fresh press.
        Input.axes["attack_high_1"] = 0;
    }

    [Fact]
    public void StartSpawnsTheFightersPutsTheMarkersAndPlaysTheSong()
    {
        GameManager gameManager = Get<GameManager>("GameManager");
        Assert.Equal(new[] { 1, 2 }, gameManager.players.Select(p => p.GetComponent<PlayerController>().playerId));
        Assert.Equal(new[] { -2f, 2f }, gameManager.players.Select(p => p.transform.position.x));
        // 64 HitTime markers are placed under Timeline.
        Assert.Equal(64, GameObject.Find("Timeline").transform.Cast<Transform>().Count(t => t.name == "HitTime(Clone)"));
        Assert.True(Get<AudioSource>("TimelineManager").isPlaying);
    }

    [Fact]
    public void MoveSetsTheClampedVelocityAndTheFacing()
    {
        Input.axes["Horizontal_1"] = 2;
        Loop.Step();
        // The velocity expected is speedMaxX, 3, though the axis is 2, while the run parameter
        // keeps the raw 2.
        Assert.Equal(3, Get<Rigidbody2D>("Player1(Clone)").velocity.x);
        Assert.Equal(-1, GameObject.Find("Player1(Clone)").transform.localScale.x);
        Assert.Equal(2, Get<Animator>("Player1(Clone)").GetFloat("run"));
    }

    [Fact]
    public void JumpLiftsOnceAndSlowsTheRun()
    {
        Input.axes["Horizontal_1"] = 1;
        Input.axes["Jump_1"] = 1;
        Loop.Step();
        Rigidbody2D body = Get<Rigidbody2D>("Player1(Clone)");
        // Expected x is speedX 3 divided by 4 and by 5, 0.15; y is jumpForce 6.
        Assert.Equal(new Vector2(3f / 4 / 5, 6), body.velocity);
        Assert.True(Get<Animator>("Player1(Clone)").GetBool("jump"));
        Input.axes["Jump_1"] = 0;
        Loop.Step();
        Input.axes["Jump_1"] = 1;
        Loop.Step();
        Assert.Equal(6, body.velocity.y);
    }

    [Theory]
    [InlineData("low", -0.2f)]
    [InlineData("medium", 0f)]
    [InlineData("high", 0.2f)]
    public void AttackDrawsTheWeaponAtItsHeightForItsDuration(string height, float offsetY)
    {
        Input.axes["attack_" + height + "_1"] = 1;
        Loop.Step();
        Assert.Equal(new Vector2(-0.32f, offsetY), Get<BoxCollider2D>("Player1(Clone)/Weapon").offset);
        Assert.Equal(1, Get<Animator>("Player1(Clone)").GetFloat("attack_" + height));
        // The press was at 0.02; by 0.4 the 0.3 s attackDuration has passed.
        Run(0.4f);
        Assert.Null(GameObject.Find("Player1(Clone)/Weapon"));
        Assert.Equal(0, Get<Animator>("Player1(Clone)").GetFloat("attack_" + height));
    }

    [Fact]
    public void AttackEndsOnReleaseAndRestartsOnlyAfterIt()
    {
        Input.axes["attack_low_1"] = 1;
        Loop.Step();
        Input.axes["attack_low_1"] = 0;
        Loop.Step();
        Assert.Null(GameObject.Find("Player1(Clone)/Weapon"));
        Input.axes["attack_low_1"] = 1;
        // Holding the button a full second never redraws the weapon; only a release and a new
        // press do.
        Run(1);
        Assert.Null(GameObject.Find("Player1(Clone)/Weapon"));
        Input.axes["attack_low_1"] = 0;
        Loop.Step();
        Input.axes["attack_low_1"] = 1;
        Loop.Step();
        Assert.NotNull(GameObject.Find("Player1(Clone)/Weapon"));
    }

    [Fact]
    public void DodgeSwapsTheIdleColliderForItsHeightsUntilReleased()
    {
        // With dodgeMode at -1 the medium attack button dodges instead; dodge_low_1 dodges
        // directly.
        Input.axes["dodgeMode_1"] = -1;
        Input.axes["attack_medium_1"] = 1;
        Loop.Step();
        Assert.NotNull(GameObject.Find("Player1(Clone)/Medium"));
        Assert.Null(GameObject.Find("Player1(Clone)/Idle"));
        Assert.Null(GameObject.Find("Player1(Clone)/Weapon"));
        Assert.Equal(1, Get<Animator>("Player1(Clone)").GetFloat("dodge_medium"));
        Input.axes["attack_medium_1"] = 0;
        Loop.Step();
        Assert.Null(GameObject.Find("Player1(Clone)/Medium"));
        Assert.NotNull(GameObject.Find("Player1(Clone)/Idle"));
        Input.axes["dodge_low_1"] = 1;
        Loop.Step();
        Assert.NotNull(GameObject.Find("Player1(Clone)/Low"));
        Assert.Null(GameObject.Find("Player1(Clone)/Idle"));
        Input.axes["dodge_low_1"] = 0;
        Loop.Step();
        Assert.Null(GameObject.Find("Player1(Clone)/Low"));
        Assert.NotNull(GameObject.Find("Player1(Clone)/Idle"));
    }

    [Fact]
    public void TwoHitsInTheHurtboxKillTheFighterAndEndTheGame()
    {
        Strike("Player2(Clone)/Hurt", 1.5f);
        // One hurtbox hit leaves 1 health; the second, at 3 s, kills.
        Assert.Equal(1, Get<PlayerController>("Player2(Clone)").health);
        Strike("Player2(Clone)/Hurt", 3);
        Loop.Step();
        Assert.True(Get<PlayerController>("Player2(Clone)").Dead);
        Assert.True(Get<Animator>("Player2(Clone)").GetBool("dead"));
        Assert.Equal(0, Application.levelToLoad);
    }

    [Fact]
    public void ParryKnocksTheAttackerBack()
    {
        Input.axes["dodgeMode_1"] = -1;
        Input.axes["attack_low_1"] = 1;
        Input.axes["attack_medium_2"] = 1;
        Loop.Step();
        // The low parry box meets the medium-height weapon, and the attacker is thrown to (50,
        // 10).
        Touch("Player1(Clone)/Low", "Player2(Clone)/Weapon");
        Loop.Step();
        Assert.Equal(new Vector2(50, 10), Get<Rigidbody2D>("Player2(Clone)").velocity);
    }

    [Fact]
    public void EachBeatOpensAnInteractionWhileTheCameraIsRed()
    {
        Run(9.4f);
        Assert.Equal(Color.red, Get<Camera>("Main Camera").backgroundColor);
        Interaction beat = Get<GameManager>("GameManager").interactions.Single();
        Assert.True(beat.Active);
        // The song began at time 0 and the last Update ran at 9.38 s, so x = 5 - 93.8 / 116 ≈
        // 4.191: half the 10-unit timeline minus the song's share of it.
        Assert.Equal(5 - 9.38f * 10 / 116, GameObject.Find("Timeline").transform.localPosition.x, 4);
        Run(9.9f);
        Assert.Equal(Color.white, Get<Camera>("Main Camera").backgroundColor);
        Assert.False(beat.Active);
    }

    [Fact]
    public void AHitOnTheBeatValidatesItAndFeedsTheBar()
    {
        Strike("Player2(Clone)", 9.5f);
        Assert.True(Get<Animator>("Player2(Clone)").GetBool("damage"));
        Assert.True(Get<GameManager>("GameManager").interactions.Single().validate);
        // The expected values fit a drain of 0.05 per second from full: 9.5 s leaves 0.525, and
        // the hit on the beat adds 0.2.
        Assert.Equal(1 - 0.475f + 0.2f, Bar, 3);
    }

    [Fact]
    public void AnEmptyBarDropsADecorAndTheLastDropDestroysTheArena()
    {
        GameObject[] decors = GameObject.FindGameObjectsWithTag("DestructibleDecor");
        // At that rate the bar empties at 20 s, so by 20.1 one decor has dropped and the bar is
        // full again.
        Run(20.1f);
        Assert.Single(decors, d => !d.GetComponent<Rigidbody2D>().isKinematic);
        Assert.True(Bar > 0.99f);
        for (int i = 0; i < 3; i++)
        {
            // Each flagged step drops one more decor; the fourth, with none left, loads level 0.
            Get<DestructorScript>("Destructor").testDestroy = true;
            Loop.Step();
        }
        Assert.All(decors, d => Assert.False(d.GetComponent<Rigidbody2D>().isKinematic));
        Assert.Null(Application.levelToLoad);
        Get<DestructorScript>("Destructor").testDestroy = true;
        Loop.Step();
        Assert.Equal(0, Application.levelToLoad);
    }

    [Fact]
    public void APlatformShakesUnderAPlayerThenFalls()
    {
        Collide("OnCollisionEnter2D");
        // No shake yet at 0.3 s but shaking by 0.4, and free to fall, animator off, by 2.1.
        Run(0.3f);
        Assert.False(Get<Animator>("Platform").GetBool("shake"));
        Run(0.4f);
        Assert.True(Get<Animator>("Platform").GetBool("shake"));
        Run(2.1f);
        Assert.False(Get<Rigidbody2D>("Platform").isKinematic);
        Assert.False(Get<Animator>("Platform").enabled);
    }

    [Fact]
    public void FallingIntoTheVoidEndsTheGame()
    {
        Touch("Void", "Player1(Clone)");
        // Touching the void ends the game at once, loading level 0.
        Assert.Equal(0, Application.levelToLoad);
    }

    [Fact]
    public void TheSongsEndIsVictory()
    {
        // Each beat is struck; the run then goes on to the song's end at 116 s, where level 1
        // loads.
        foreach (float beat in new[] { 21.4f, 32.1f, 42.4f, 46.8f, 49.4f, 52.1f, 54.8f, 58.8f, 61.4f, 65.4f })
            Strike("Player2(Clone)", beat);
        while (Application.levelToLoad == null) Loop.Step();
        Assert.Equal(1, Application.levelToLoad);
        Assert.Equal(116, Time.time, 1);
    }

    [Fact]
    public void CooldownsIgnoreRepeatedHits()
    {
        Strike("Player2(Clone)/Hurt", 1.5f);
        // An immediate second touch takes no further health and, after a beat hit, adds nothing to
        // the bar.
        Touch("Player2(Clone)/Hurt", "Player1(Clone)/Weapon");
        Assert.Equal(1, Get<PlayerController>("Player2(Clone)").health);
        Strike("Player2(Clone)", 9.5f);
        float fed = Bar;
        Touch("Player2(Clone)", "Player1(Clone)/Weapon");
        Assert.Equal(fed, Bar);
    }

    [Fact]
    public void TheBarIsFedOnlyInsideAWindowAndUpToFull()
    {
        Strike("Player2(Clone)", 12);
        Assert.True(Get<Animator>("Player2(Clone)").GetBool("damage"));
        // 12 s of drain with nothing added: 12 is outside any window.
        Assert.Equal(0.4f, Bar, 3);
        Run(20.1f);
        Strike("Player2(Clone)", 21.4f);
        // A beat hit on a full bar leaves it at 1.
        Assert.Equal(1, Bar);
    }

    [Fact]
    public void LeavingAShakingPlatformResetsIt()
    {
        Collide("OnCollisionEnter2D");
        Run(0.5f);
        Collide("OnCollisionExit2D");
        Loop.Step();
        Assert.False(Get<Animator>("Platform").GetBool("shake"));
        Run(2.5f);
        // Leaving before the fall keeps the platform kinematic past 2.1 s.
        Assert.True(Get<Rigidbody2D>("Platform").isKinematic);
    }
}
