/*
 * Spawns the local player through Photon when three flags are all set: the room status is running,
 * the player asked to spawn, and the respawn delay has passed. TrySpawn sets the request,
 * PlayerDied schedules GameAllowSpawning after spawnDelay, and room status changes toggle the game
 * flag. Update checks the flags each frame, and InstantiatePlayer clears the request and delay
 * flags after spawning. Each flag is also copied to a Values field, and when the status leaves
 * running, SlowMoEnded removes the player after the slow motion time.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SpawnController : Photon.MonoBehaviour
{
    protected GameObject player;
    protected GameObject[] spawnPoints;

    public float spawnDelay;

    protected bool gameStatusAllowSpawning;
    protected bool playerWantsToSpawn;
    protected bool masterGameAllowSpawning;

    public float minDistanceToOtherPlayers = 5;

    protected void Start()
    {
        spawnPoints = GameObject.FindGameObjectsWithTag("spawnpoint");
   
        // Sets the delay flag at once, so no delay applies to the first spawn.
        GameAllowSpawning();

        object status;

        if (PhotonNetwork.room.CustomProperties.TryGetValue(List.nw_room_key_game_status, out status))
        {
            if ((int)status == List.game_status_running)
            {
                gameStatusAllowSpawning = true;
            }
            else
            {
                gameStatusAllowSpawning = false;
            }
        }
    }

    public void TrySpawn()
    {
        playerWantsToSpawn = true;
        Values.AllowSpawningPlayerWantsTo = playerWantsToSpawn;
    }

    public void PlayerDied()
    {
        // Invoke finds the method by name, so GameAllowSpawning must keep that name; the same
        // holds for SlowMoEnded.
        Invoke("GameAllowSpawning", spawnDelay);
    }

    [Beebyte.Obfuscator.SkipRename]
    protected void GameAllowSpawning()
    {
        masterGameAllowSpawning = true;
        Values.AllowSpawningSpawnDelay = masterGameAllowSpawning;
    }

    protected void OnPhotonCustomRoomPropertiesChanged(ExitGames.Client.Photon.Hashtable _propsThatChanged)
    {
        if (ObjectContains.HashtableContains(_propsThatChanged, List.nw_room_key_game_status))
        {
            int status = (int)_propsThatChanged[List.nw_room_key_game_status];

            if (status == List.game_status_running)
            {
                gameStatusAllowSpawning = true;
                GameAllowSpawning();
            }
            else
            {
                gameStatusAllowSpawning = false;

                // after slow mo
                Invoke("SlowMoEnded", List.gameEndedSlowMoTime);
            }
        }

        // This runs for every room property change, even when the status did not change.
        Values.AllowSpawningGameStatus = gameStatusAllowSpawning;
    }

    private void Update()
    {
        // if respawn is allowed
        object status;

        // Spawning also requires the stored room status to be running, not only the local flag.
        if (gameStatusAllowSpawning && playerWantsToSpawn && masterGameAllowSpawning)
        {
            if (PhotonNetwork.room.CustomProperties.TryGetValue(List.nw_room_key_game_status, out status))
            {
                // is game running?
                    if ((int)status == List.game_status_running)
                    {
                        InstantiatePlayer();
                    }
            }
        }
    }

    public void InstantiatePlayer()
    {
        // Removes the previous player object first, so this controller keeps at most one local
        // player object at a time.
        DestroyPlayer();

        Transform spawnPoint = GetSpawnPoint();
        player = PhotonNetwork.Instantiate("player", spawnPoint.position, spawnPoint.rotation, 0);
        // Clearing both flags means the next spawn needs a new TrySpawn and a new delay.
        playerWantsToSpawn = false;
        masterGameAllowSpawning = false;
    }

    protected void DestroyPlayer()
    {
        if (player != null)
        {
            player.GetComponent<PlayerSetup>().BeforeDestroy();
            PhotonNetwork.Destroy(player);
        }
    }

    /// <summary>
    /// Stops further spawns; this does not remove the current player object.
    /// </summary>
    public void GameEnded()
    {
        gameStatusAllowSpawning = false;
    }

    [Beebyte.Obfuscator.SkipRename]
    protected void SlowMoEnded()
    {
        if (player != null)
        {
            player.GetComponent<PlayerSetup>().GameEnded();
        }

        DestroyPlayer();
    }

    /// <summary>
    /// Picks at random among spawn points that are at least minDistanceToOtherPlayers from every
    /// object tagged player, which includes the local player's own object. It falls back to any
    /// spawn point when none qualify. Example: with four points and one within 5 units of a player,
    /// one of the other three is chosen. At least one object tagged spawnpoint must exist at Start.
    /// </summary>
    protected Transform GetSpawnPoint()
    {
        // Gets a random and safe spawnpoint....a safe spawnpoint is at least "minDistanceToOtherPlayers" from another player
        GameObject[] players = GameObject.FindGameObjectsWithTag("player");

        List<Vector3> playersLocations = new List<Vector3>();

        // baking a list with player positions
        foreach (GameObject p in players)
        {
            playersLocations.Add(p.transform.position);
        }

        // lets find a spawns that are safe, and add them to a list
        List<GameObject> safeSpawnPoints = new List<GameObject>();

        foreach (GameObject s in spawnPoints)
        {
            bool thisSpawnIsSafe = true;

            for (int i = 0; i < playersLocations.Count; i++)
            {
                // is this spawnpoint too close to player x?
                if (Vector3.Distance(s.transform.position, playersLocations[i]) < minDistanceToOtherPlayers)
                {
                    thisSpawnIsSafe = false;
                }
            }

            if (thisSpawnIsSafe)
            {
                safeSpawnPoints.Add(s);
            }
        }
         
        // Random.Range with ints excludes the upper bound, so every index drawn is valid.
        if (safeSpawnPoints.Count > 0)
        {
            // return a safe spawnpoint
            return safeSpawnPoints[Random.Range(0, safeSpawnPoints.Count)].transform;

        }
        else
        {
            // return a regular, random spawnpoint
            return spawnPoints[Random.Range(0, spawnPoints.Length)].transform;
        }
    }
}
