using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Only the master client writes team properties; other clients do nothing here.
/// </summary>
public class TeamController : Photon.MonoBehaviour
{

	private void Start()
	{
		//If we're not the master client, do not bother assigning teams
		if (PhotonNetwork.isMasterClient == false)
			return;

		//Assign team to ourselves.
		AssignPlayerTeam(PhotonNetwork.player);
	}

	private void OnPhotonPlayerConnected(PhotonPlayer _player)
	{
		//If we're not the master client, do not bother assigning teams
		if (PhotonNetwork.isMasterClient == false)
			return;

		//Assign team to new player
		AssignPlayerTeam(_player);
	}

	private void OnMasterClientSwitched()
	{
		//Only the new master client checks the teams
		if (PhotonNetwork.isMasterClient == false)
			return;

		//Check team validity when masterclient switches
		CheckTeamValidity();
	}

	/// <summary>
	/// Covers players left without a team while a previous master was in charge. A stored 0 means
	/// unset.
	/// </summary>
	private void CheckTeamValidity()
	{
		//Go through all players in the room
		foreach (PhotonPlayer player in PhotonNetwork.playerList)
		{
			object temp;

			//If player has not been assigned a team, assign one
			if (player.CustomProperties.TryGetValue(List.nw_player_key_team, out temp))
			{
				//Reassign player if their team is still unset
				if ((int)temp == 0)
					AssignPlayerTeam(player);
			}
			else
				AssignPlayerTeam(player);
		}
	}

	private void AssignPlayerTeam(PhotonPlayer _player)
	{
		object gamemode;

		//Get gamemode
		if (PhotonNetwork.room.CustomProperties.TryGetValue(List.nw_room_key_gamemode, out gamemode))
		{
			//Assign team depending on gamemode
			if ((int)gamemode == List.freeforall_index)
				AssignPlayerTeamFFA(_player);
			else if ((int)gamemode == List.teamdeathmatch_index)
				AssignPlayerTeamTDM(_player);
		}
	}

	/// <summary>
	/// Free for all gives every player its own team: the lowest number from 1 that no one holds,
	/// e.g. 2 when 1 and 3 are taken. The loop ends because only finitely many numbers are taken.
	/// </summary>
	private void AssignPlayerTeamFFA(PhotonPlayer _player)
	{
		//Find the first team slot that isn't occupied
		int teamNumber = 1;

		while (true)
		{
			bool isOccupied = false;

			foreach (PhotonPlayer taken in PhotonNetwork.playerList)
			{
				object temp;

				//Detect is team number is occupied or not
				if (taken.CustomProperties.TryGetValue(List.nw_player_key_team, out temp))
				{
					if ((int)temp == teamNumber)
						isOccupied = true;
				}
			}

			//When result is found, assign team
			if (!isOccupied)
			{
				ExitGames.Client.Photon.Hashtable playerProperties = new ExitGames.Client.Photon.Hashtable()
				{
					{List.nw_player_key_team, teamNumber}
				};

				_player.SetCustomProperties(playerProperties);
				break;
			}

			teamNumber += 1;
		}
	}

	private void AssignPlayerTeamTDM(PhotonPlayer _player)
	{
		int[] playerCount = GetTDMTeamCount();
		int teamNumber = 0;

		//Make sure team you're joining has the least amount of players, or a coinflip if both teams has same amount of people
		if (playerCount[0] < playerCount[1] || (playerCount[0] == playerCount[1] && Random.Range(0, 2) == 0))
			teamNumber = 1;
		else //Team B
			teamNumber = 2;

		//Send to player
		ExitGames.Client.Photon.Hashtable playerProperties = new ExitGames.Client.Photon.Hashtable()
		{
			{List.nw_player_key_team, teamNumber}
		};

		_player.SetCustomProperties(playerProperties);
	}

	/// <summary>
	/// [0] counts team 1; [1] counts every other stored team value.
	/// </summary>
	private int[] GetTDMTeamCount()
	{
		int[] intArray = new int[2];

		//Get count of both team players
		foreach (PhotonPlayer player in PhotonNetwork.playerList)
		{
			object temp;

			if (player.CustomProperties.TryGetValue(List.nw_player_key_team, out temp))
			{
				if ((int)temp == 1)
					intArray[0] += 1;
				else
					intArray[1] += 1;
			}
		}

		return intArray;
	}
}
