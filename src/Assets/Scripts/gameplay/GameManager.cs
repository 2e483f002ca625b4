/*
 * Spawns one player per prefab at the spawn with the same index and numbers them from 1, matching
 * the input axis suffixes PlayerController reads. Each frame it reloads the scene if any player is
 * dead. Weapon contacts reported by FightManager feed the wak bar through whichever registered
 * interactions are active. gameOver reloads the current level and victory loads level 1.
 */
using UnityEngine;
using System.Collections.Generic;

public class GameManager : MonoBehaviour
{

    public static GameManager instance = null;
    public GameObject timeline;
    public GameObject[] playersPrefab;
    public List<GameObject> players;
    public GameObject[] spawns;
    public GameObject wakbarManager;

    public List<Interaction> interactions;

    void Awake()
    {
        InitGame();
    }

    void InitGame()
    {
        players = new List<GameObject>();
        interactions = new List<Interaction>();
        timeline = GameObject.Find("TimelineManager");
        int i = 0;
        foreach (GameObject prefab in playersPrefab)
        {
            // spawns needs at least as many entries as playersPrefab.
            GameObject player = (GameObject)Instantiate(prefab, spawns[i].transform.position, Quaternion.identity);
            players.Add(player);
            players[i].GetComponent<PlayerController>().playerId = i + 1;
            i++;
        }
    }

    // Update is called once per frame
    void Update()
    {
        foreach (GameObject player in players)
        {
            if (player.GetComponent<PlayerController>().Dead)
            {
                gameOver();
            }
        }
    }

    public void OnInteractionDetected()
    {
        // Each active interaction is validated and feeds its own value, so two overlapping windows
        // both feed on one contact.
        foreach (Interaction interac in interactions)
        {
            if (interac.Active)
            {
                interac.validate = true;
                wakbarManager.GetComponent<WakBarManager>().feed(interac.value);
            }
        }

    }

    public void OnInteractionLoose(int value)
    {




    }

    public void OnInteractionWin(int value)
    {

    }

    public void OnArenaDestroy()
    {
        gameOver();
    }

    public void gameOver()
    {
        Application.LoadLevel(Application.loadedLevel);
    }

    public void victory()
    {
        Debug.Log("Victory!");
        Application.LoadLevel(1);
    }

}
