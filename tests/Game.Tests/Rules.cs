/*
 * Exercises the game's match rules by driving a running session with scripted input, wait, call
 * and remote commands, then reading back synced player values, room properties and saved prefs.
 * Each test sets up its own player, loadout or funds first, because the checked values depend on
 * that starting state. Health looks up a player's synced health by nickname and is shared by the
 * damage tests.
 */
using System.Linq;
using ExitGames.Client.Photon;
using SIS;
using UnityEngine;
using Xunit;

// The rules the match jobs rest on: damage, upgrades, score and progress
public class Rules : GameTest
{
	static int Health (string _nick)
	{
		// First throws if no player in the list has that nickname, so a remote player that never
		// joined fails the test here.
		return PlayerSync.current.GetPlayerValue(PhotonNetwork.playerList.First(p => p.NickName == _nick), Syncer.healthIndex);
	}

	[Fact]
	public void ExplosionsHurtTheShooterLessAndSpareTeammates ()
	{
		Transform me = Spawn().transform;
		me.position = new Vector3(0, 0, 37);
		me.rotation = Quaternion.identity; // facing the wall 3 m away
		Do("input Fire true", "wait 0.1", "input Fire false", "wait 1");
		// With an 80 damage blast cut to a quarter for the shooter, health must land between 80
		// and 99: hurt, but by no more than 20.
		Assert.InRange(Values.HealthCurrent, 100 - 80 * 0.25f, 99);

		Start(dataPath);
		Do("call MenuNetworkController.JoinTeamDeathmatch", "wait 3", "call UIPerks.Ready", "call SpawnController.TrySpawn", "wait 4");
		int team = (int)PhotonNetwork.player.CustomProperties[List.nw_player_key_team];
		BobInFront(8);
		BobInFront(9.4f, "Carl"); // an enemy just behind the teammate
		// With teams numbered 1 and 2, 3 - team gives the other one: on team 1, Carl goes to team
		// 2.
		Do("remote prop Bob team " + team, "remote prop Carl team " + (3 - team));
		Do("input Fire true", "wait 0.1", "input Fire false", "wait 1");
		Assert.Equal(100, Health("Bob"));
		Assert.True(Health("Carl") < 100);
	}

	[Fact]
	public void HitscanDamageDropsWithDistanceDownToItsMinimum ()
	{
		Prefs.SetString(LoadoutList.weapon_equipped_key, "weapon_m242");
		Spawn();
		BobInFront(30);
		WeaponController gun = Get<WeaponController>();
		Do("input Fire true", "wait 0.05", "input Fire false", "wait 0.5");
		// The int cast truncates the drop-off: with hitscanDamage 40 and drop-off 0.5, 40 -
		// (int)14.75 = 26.
		int damage = gun.hitscanDamage - (int)(gun.hitscanDamageDropoff * 29.5f);
		Assert.Equal(100 - damage, Health("Bob"));
		// A drop-off of 10 per unit over about 30 m goes far past the base damage, so the next hit
		// must fall back to hitscanMinDamage.
		gun.hitscanDamageDropoff = 10;
		Do("input Fire true", "wait 0.05", "input Fire false", "wait 0.5");
		Assert.Equal(100 - damage - gun.hitscanMinDamage, Health("Bob"));
	}

	[Fact]
	public void DamageUpgradeRaisesWeaponDamageAndJumpUpgradeGivesADoubleJump ()
	{
		DBManager.SetFunds(LoadoutList.currency_gems_name, 8); // the default perks: level 2 each
		Transform me = Spawn().transform;
		// 80 × 1.05 × 1.05 = 88.2, which truncates to 88, the top of the range.
		Assert.InRange((int)Get<WeaponController>().projectileMaxDamage, 85, 88); // 80, +5% twice
		float top = 0;
		// The second jump press comes 0.6 s after the first, while the player is still airborne.
		Do("input Jump true", "wait 0.2", "input Jump false", "wait 0.4", "input Jump true");
		// 60 samples of 0.02 s track the peak height over 1.2 s.
		for (int i = 0; i < 60; i++) {
			Do("wait 0.02");
			top = Mathf.Max(top, me.position.y);
		}
		Assert.True(top > 3f);
	}

	[Fact]
	public void TeamKillsAreTalliedAndTheBestTeamWins ()
	{
		Do("call MenuNetworkController.JoinTeamDeathmatch", "wait 3", "remote join Bob", "remote join Carl", "wait 1");
		PhotonPlayer[] players = PhotonNetwork.playerList;
		int mine = (int)PhotonNetwork.player.CustomProperties[List.nw_player_key_team];
		players[1].SetCustomProperties(new Hashtable { { List.nw_player_key_team, mine } });
		players[2].SetCustomProperties(new Hashtable { { List.nw_player_key_team, 3 - mine } });
		PlayerSync.current.SyncValue(players[0], (byte)Syncer.killsIndex, 2);
		PlayerSync.current.SyncValue(players[1], (byte)Syncer.killsIndex, 3);
		PlayerSync.current.SyncValue(players[2], (byte)Syncer.killsIndex, 4);
		ScoreController score = Get<ScoreController>();
		// Friendly score sums me and Bob (2 + 3 = 5), and the top enemy is Carl with 4.
		Assert.Equal(5, (int)score.score_friendly);
		Assert.Equal(4, (int)score.score_enemytop);
		Assert.Equal(mine, PhotonNetwork.room.CustomProperties[List.nw_room_key_winningteam]);
		Assert.Equal(List.game_status_running, PhotonNetwork.room.CustomProperties[List.nw_room_key_game_status]);
		PlayerSync.current.SyncValue(players[2], (byte)Syncer.killsIndex, 5); // a draw: no team wins
		Assert.Equal(0, PhotonNetwork.room.CustomProperties[List.nw_room_key_winningteam]);
	}

	[Fact]
	public void MatchXpIsSavedAndEachLevelUpPaysCoins ()
	{
		// Starting 10 XP short of the level 1 threshold means the match XP should give exactly one
		// level-up and one coin reward on top of the match coins.
		Prefs.SetInt(LoadoutList.xp_key, LoadoutList.level_xp_required[1] - 10);
		Spawn();
		PhotonNetwork.room.SetCustomProperties(new Hashtable { { List.nw_room_key_game_time, 1 } });
		Assert.True(Seen("Level up! (1 of 1)", 10));
		Assert.True(Prefs.GetInt(LoadoutList.xp_key) > LoadoutList.level_xp_required[1]);
		Assert.Equal(LoadoutList.coins_for_match + LoadoutList.coins_for_level_up, DBManager.GetFunds(LoadoutList.currency_coins_name));
	}
}
