/*
 * Spends gems on upgrade levels and records the levels locally in Prefs and on the Photon player's
 * custom properties. Each Set...Level method first calls ChargeFunds with the level number itself
 * as the gem price, then stores the level; health goes only to the network, jump only to Prefs.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using SIS;

public class PerksController : Photon.MonoBehaviour
{
    public void SetHealthLevel(int _level)
    {
        // The level value doubles as the price: buying level 3 costs 3 gems.
        ChargeFunds(_level);

        object levelObj;

        // The health level is only updated when the player already carries that property;
        // otherwise the gems are still charged and nothing is stored.
        if (PhotonNetwork.player.CustomProperties.TryGetValue(List.nw_player_key_health_level, out levelObj))
        {
            // set new level
            ExitGames.Client.Photon.Hashtable healthData = new ExitGames.Client.Photon.Hashtable
        {
            { List.nw_player_key_health_level, _level }
        };

            PhotonNetwork.player.SetCustomProperties(healthData);
        }
    }

    public void SetJumpLevel(int _level)
    {
        ChargeFunds(_level);

        // set nw_player_key_jump_height is not needed

        Prefs.SetInt(LoadoutList.upgrade_jump_key, _level);
    }

    public void SetDamageLevel(int _level)
    {
        ChargeFunds(_level);

        Prefs.SetInt(LoadoutList.upgrade_damage_key, _level);

        ExitGames.Client.Photon.Hashtable damageData = new ExitGames.Client.Photon.Hashtable
        {
            { List.nw_player_key_damage_level, _level }
        };

        PhotonNetwork.player.SetCustomProperties(damageData);
    }

    public void SetPointsLevel(int _level)
    {
        ChargeFunds(_level);

        Prefs.SetInt(LoadoutList.upgrade_points_key, _level);

        ExitGames.Client.Photon.Hashtable pointsData = new ExitGames.Client.Photon.Hashtable
        {
            { List.nw_player_key_points_level, _level }
        };

        PhotonNetwork.player.SetCustomProperties(pointsData);
    }

    protected void ChargeFunds(int _funds)
    {
        int tempFunds = DBManager.GetFunds(LoadoutList.currency_gems_name);
        int tempFundsTotal = tempFunds - _funds;

        // The balance is floored at 0 rather than refused, so with 2 gems a 3-gem charge leaves 0.
        if (tempFundsTotal < 0)
        {
            tempFundsTotal = 0;
        }

        DBManager.SetFunds(LoadoutList.currency_gems_name, tempFundsTotal);

        object gemsUsedObj;

        // The match's gems-used counter grows by the full charge even when the balance was
        // floored, and only if the property already exists.
        if (PhotonNetwork.player.CustomProperties.TryGetValue(List.nw_player_key_gemsused, out gemsUsedObj))
        {
            int tempGemsUsedInMatchTotal = (int)gemsUsedObj + _funds;

            ExitGames.Client.Photon.Hashtable gemsUsedTotal = new ExitGames.Client.Photon.Hashtable
            {
                { List.nw_player_key_gemsused, tempGemsUsedInMatchTotal }
            };

            PhotonNetwork.player.SetCustomProperties(gemsUsedTotal);
        }
    }
}
