/*
 * Keeps a network player listed in Values.photon_players while enabled. Every frame it copies the
 * owner's team, position, nickname, health and maximum health into public fields for other code to
 * read.
 */
using UnityEngine;

// Registers a network player in Values.photon_players while enabled, keeping its info current for PlayerInfo
public class PhotonPlayerObject : Photon.MonoBehaviour
{
    [HideInInspector] public int playerTeam;
    [HideInInspector] public Vector3 playerPosition;
    [HideInInspector] public string playerName;
    [HideInInspector] public float playerHealth;
    [HideInInspector] public float playerHealthMax;

    protected void OnEnable ()
    {
        Values.photon_players.Add(this);
    }

    protected void OnDisable ()
    {
        Values.photon_players.Remove(this);
    }

    protected void Update ()
    {
        PhotonPlayer owner = photonView.owner;
        object team;
        // Without a team property the previous team stays, which is 0 at first.
        if (owner.CustomProperties.TryGetValue(List.nw_player_key_team, out team)) {
            playerTeam = (int)team;
        }
        playerPosition = transform.position;
        playerName = owner.NickName;
        PlayerValues values = PlayerSync.current.GetPlayerValues(owner);
        // Both health values come from the owner's synced values, read at the Syncer indexes.
        playerHealth = values.values[Syncer.healthIndex];
        playerHealthMax = values.values[Syncer.healthMaxIndex];
    }
}
