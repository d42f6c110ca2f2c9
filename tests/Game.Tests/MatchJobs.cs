/*
 * Plays whole matches in a map scene through the game's own controllers and checks what follows
 * from them. Each test builds on GameTest's JoinMatch, Spawn and BobInFront helpers, sends input
 * and example commands through Do, and lets simulated time pass with wait commands. It then reads
 * the outcome from Photon room and player properties, PlayerSync values, Values and the text Show
 * returns. Other players are simulated with remote commands and PhotonRemote, so a test can make
 * them join, spawn, move and hit. Calling Start(dataPath) in the middle of a test resets the host
 * and the remote side and starts again over the same data folder, so stored prefs and funds carry
 * into the second part.
 */
using System.Linq;
using ExitGames.Client.Photon;
using SIS;
using UnityEngine;
using Xunit;

// A match in a map scene
public class MatchJobs : GameTest
{
	/// <summary>
	/// Reads one synced per-player value for _player from PlayerSync, picked by one of the Syncer
	/// index constants.
	/// </summary>
	static int Value (PhotonPlayer _player, int _index)
	{
		return PlayerSync.current.GetPlayerValue(_player, _index);
	}

	/// <summary>
	/// Signed shortest turn from _from to _to in degrees, from -180 to 180, so a yaw that crosses 0
	/// still counts as a small turn. From 350 to 10: (10 - 350 + 540) % 360 - 180 = 200 - 180 = 20.
	/// From 10 to 350: 880 % 360 - 180 = -20. The +540 keeps the left side of % positive, since C#
	/// % keeps the sign of the dividend.
	/// </summary>
	static float Turn (float _from, float _to)
	{
		return (_to - _from + 540) % 360 - 180;
	}

	static object Room (string _key)
	{
		return PhotonNetwork.room.CustomProperties[_key];
	}

	/// <summary>
	/// First throws when nobody named Bob is in the room, so this works only after a remote join of
	/// Bob.
	/// </summary>
	static PhotonPlayer Bob ()
	{
		return PhotonNetwork.playerList.First(p => p.NickName == "Bob");
	}

	[Fact]
	public void PerksAreBoughtWithGemsOnReady ()
	{
		// Only 3 gems are available, so the perk purchase on Ready can't cover every level asked
		// for.
		DBManager.SetFunds(LoadoutList.currency_gems_name, 3);
		Do("call MenuNetworkController.JoinFreeForAll", "wait 3");
		// The default levels (2 each) cost more than 3 gems: only the first fits
		Do("call UIPerks.UpgradeDamage 2", "call UIPerks.Ready", "wait 1");
		// 2 of the 3 gems pay for the health level. The damage level that was asked for stays 0
		// because its price no longer fits in the 1 gem left.
		Assert.Equal(1, DBManager.GetFunds(LoadoutList.currency_gems_name));
		Assert.Equal(2, PhotonNetwork.player.CustomProperties[List.nw_player_key_health_level]);
		Assert.Equal(0, PhotonNetwork.player.CustomProperties[List.nw_player_key_damage_level]);
		// After Ready the waiting mask with its Spawn prompt is on screen.
		Assert.Contains("Spawn", Show());
	}

	[Fact]
	public void TeamsAreFreeNumbersInFreeForAllAndBalancedInTeamDeathmatch ()
	{
		JoinMatch();
		Do("remote join Bob", "remote join Carl", "wait 1");
		// In free-for-all each player takes the next free team number, here 1, 2 and 3 in the
		// order of playerList.
		Assert.Equal(new object[] { 1, 2, 3 }, PhotonNetwork.playerList.Select(p => p.CustomProperties[List.nw_player_key_team]));

		Start(dataPath);
		// A new start opens a team deathmatch room instead. Four players there must split two and
		// two between teams 1 and 2.
		Do("call MenuNetworkController.JoinTeamDeathmatch", "wait 3", "remote join Bob", "remote join Carl", "remote join Dan", "wait 1");
		var teams = PhotonNetwork.playerList.Select(p => (int)p.CustomProperties[List.nw_player_key_team]).ToArray();
		Assert.Equal(2, teams.Count(t => t == 1));
		Assert.Equal(2, teams.Count(t => t == 2));
	}

	[Fact]
	public void TeamsAreCheckedAgainWhenTheMasterChanges ()
	{
		// Quick play joins the existing remote room rather than creating one, so this player is
		// not master and is given no team.
		Do("remote room Tokyo 0 2", "wait 1", "call MenuNetworkController.JoinFreeForAll", "wait 3");
		Assert.False(PhotonNetwork.isMasterClient);
		Assert.Null(PhotonNetwork.player.CustomProperties[List.nw_player_key_team]);
		Do("call UIPerks.Ready", "remote spawn Player1 0 0 0", "wait 4"); // its indicator shows while this player has no team
		// Player1 is the master here. When it leaves, this player becomes master and assigns
		// itself a team.
		Do("remote leave Player1", "wait 1");
		Assert.True(PhotonNetwork.isMasterClient);
		Assert.NotNull(PhotonNetwork.player.CustomProperties[List.nw_player_key_team]);
		// The clock counts down only while a master runs it. After 3 seconds it must be more than
		// 2 below the default.
		Do("wait 3"); // the new master runs the clock
		Assert.True((int)Room(List.nw_room_key_game_time) < List.nw_room_default_gametime - 2);
	}

	[Fact]
	public void SpawnPutsThePlayerOnASpawnPointWithItsLoadout ()
	{
		GameObject player = Spawn();
		// The local player must stand within 0.5 of some spawn point.
		Assert.Contains(GameObject.FindGameObjectsWithTag("spawnpoint"), s => Vector3.Distance(s.transform.position, player.transform.position) < 0.5f);
		PlayerCustomization customization = player.GetComponent<PlayerCustomization>();
		Assert.StartsWith("weapon_pharah", customization.currentWeapon.name);
		Assert.StartsWith("body_single", customization.currentBody.name);
		Assert.Contains("text_health_max: 100", Show("UIController"));
		Assert.DoesNotContain("Spawn", Show()); // the waiting mask emptied
	}

	[Fact]
	public void SpawnAvoidsPointsNearOtherPlayers ()
	{
		JoinMatch();
		GameObject[] points = GameObject.FindGameObjectsWithTag("spawnpoint");
		Do("remote join Bob");
		PhotonPlayer bob = Bob();
		// Bob's players fill every spawn point but the last. The only point with no player near it
		// is then the last one, where the local player must land exactly.
		for (int i = 0; i < points.Length - 1; i++)
			PhotonRemote.Spawn(bob, "player", points[i].transform.position, Quaternion.identity);
		Do("call SpawnController.TrySpawn", "wait 1");
		Assert.Equal(points.Last().transform.position, Values.PlayerLocal.position);
	}

	[Fact]
	public void PlayerMovesJumpsFallsAndTurnsWithTheSensitivity ()
	{
		Transform me = Spawn().transform;
		Vector3 start = me.position;
		Do("input Vertical 1", "wait 1", "input Vertical 0");
		// One second of full forward input must cover between 5 and 15 units.
		Assert.InRange(Vector3.Distance(start, me.position), 5f, 15f);
		Do("input Jump true", "wait 0.3", "input Jump false");
		Assert.True(me.position.y > 1f);
		Do("wait 2");
		// Two seconds after the jump the player is back on the ground, at y 0 within 0.01.
		Assert.InRange(me.position.y, -0.01f, 0.01f);
		GameObject ceiling = new GameObject("Ceiling"); // hit with the head, the jump ends
		ceiling.AddComponent<BoxCollider>();
		ceiling.transform.position = me.position + new Vector3(0, 3.5f, 0);
		ceiling.transform.localScale = new Vector3(10, 1, 10);
		// With the box above its head, a short jump is over and grounded within 0.8 seconds.
		Do("input Jump true", "wait 0.1", "input Jump false", "wait 0.7");
		Assert.InRange(me.position.y, -0.01f, 0.01f);
		Object.Destroy(ceiling);

		float yaw = me.eulerAngles.y;
		// MouseX stays at 1 through both measurements. The turn over 0.2 seconds at the default
		// sensitivity must be positive, and at sensitivity 10 it must be more than twice as large.
		Do("input MouseX 1", "wait 0.2");
		float slow = Turn(yaw, me.eulerAngles.y);
		yaw = me.eulerAngles.y;
		Do("call Settings.SetSensitivity 10", "wait 0.2");
		Assert.True(Turn(yaw, me.eulerAngles.y) > slow * 2 && slow > 0);
	}

	[Fact]
	public void FiringEmptiesTheClipRocketsExplodeAndReloadRefills ()
	{
		Spawn();
		Do("input Fire true", "wait 0.1", "input Fire false");
		// One shot takes one round from the clip, and its rocket is pooled under the Pool object.
		Assert.Equal(Values.ClipSize - 1, Values.ClipCurrent);
		Assert.Contains(Get<Pool>().GetComponentsInChildren<ProjectileSetup>(), p => p.name.StartsWith("rocket"));
		Do("wait 3");
		// Three seconds later the rocket has hit something and left an impact explosion in the
		// pool.
		Assert.Contains(Get<Pool>().GetComponentsInChildren<Transform>(), t => t.name.StartsWith("explosion_impact_default"));
		Do("input Reload true", "wait 0.5");
		Assert.True(Values.ReloadPercentage > 0);
		Do("wait 3");
		Assert.Equal(Values.ClipSize, Values.ClipCurrent);
		Do("input MouseY 1", "wait 1", "input MouseY 0", "input Fire true", "wait 0.1", "input Fire false"); // at the open sky
		Assert.Contains(Get<Pool>().GetComponentsInChildren<ProjectileSetup>(), p => p.name.StartsWith("rocket"));

		// A grenade leaves the launcher as fast at any frame rate
		Prefs.SetString(LoadoutList.weapon_equipped_key, "weapon_jrm79");
		Start(dataPath);
		Spawn();
		Host.FrameStep = 1 / 30f;
		Do("input Fire true", "wait 0.03", "input Fire false");
		Rigidbody grenade = Get<Pool>().GetComponentsInChildren<Rigidbody>().First(r => r.name.StartsWith("grenade"));
		Assert.InRange(grenade.velocity.magnitude, 19.5f, 20.5f);
	}

	[Fact]
	public void RocketsKillAndCreditTheShooterAndTheKillerIsNamedOnDeath ()
	{
		Spawn();
		GameObject bob = BobInFront(8);
		// Firing for 3 seconds at Bob, who stands 8 units ahead.
		Do("input Fire true", "wait 3", "input Fire false", "wait 1");
		Assert.Equal(0, Value(Bob(), Syncer.healthIndex));
		Assert.Equal(1, Value(PhotonNetwork.player, Syncer.killsIndex));
		// The local player is credited with 100 damage and one kill. Its score must equal the 100
		// damage plus the room's default points for a kill.
		Assert.Equal(100, Value(PhotonNetwork.player, Syncer.damageIndex));
		Assert.Equal(100 + List.nw_room_default_pointsforkill, Value(PhotonNetwork.player, Syncer.scoreIndex));
		Assert.Equal(1, Value(PhotonNetwork.player, Syncer.streakMaxIndex));
		Assert.Equal("+ Bob", Get<KillDamageFeed>().killText.text);

		// Bob respawns and hits the local player for 30 of its 100 health. A further hit of 200
		// kills it, and the death screen names Bob.
		Do("remote spawn Bob 0 0 0", "remote hit Bob 30");
		Assert.Equal(70, Values.HealthCurrent);
		Do("remote hit Bob 200", "wait 1");
		string screen = Show();
		Assert.Contains("text_killer: Bob", screen);
		Assert.Contains("The Classic", screen);
		Assert.Equal(1, Value(PhotonNetwork.player, Syncer.deathsIndex));
	}

	[Fact]
	public void HudShowsHealthClipModeTimeAndOtherPlayers ()
	{
		Spawn();
		BobInFront(8);
		Do("input Fire true", "wait 0.1", "input Fire false", "wait 1.5");
		string hud = Show();
		Assert.Contains("text_health_current: 100", hud);
		Assert.Contains("text_clip_current: " + (Values.ClipSize - 1), hud);
		Assert.Contains("Free For All", hud);
		// The time left shown must start with 4 in the minutes place.
		Assert.Contains("text_timeleft: 4:", hud);
		Assert.Contains("text_playername: Bob", hud);
		Assert.Contains("hitText: " + List.ui_prefix_enemy_hit, hud);
	}

	[Fact]
	public void ScoreLimitEndsTheMatchWithVictoryAndSummary ()
	{
		Spawn();
		// A score limit of 1 lets the first kill end the match.
		PhotonNetwork.room.SetCustomProperties(new Hashtable { { List.nw_room_key_scorelimit, 1 } });
		BobInFront(8);
		Do("input Fire true", "wait 3", "input Fire false");
		// At the end the status returns to waiting and time is slowed.
		Assert.Equal(List.game_status_waiting, Room(List.nw_room_key_game_status));
		Assert.True(Time.timeScale < 1);
		Do("wait 2");
		string screen = Show();
		Assert.Contains("Victory", screen);
		Assert.Contains("killsValue: 1", screen);
		// Coins for playing a match plus coins for winning, and gems for winning.
		Assert.Equal(LoadoutList.coins_for_match + LoadoutList.coins_for_win, DBManager.GetFunds(LoadoutList.currency_coins_name));
		Assert.Equal(LoadoutList.gems_for_win, DBManager.GetFunds(LoadoutList.currency_gems_name));
	}

	[Fact]
	public void MatchClockEndsTheMatchAndTheNextStartsWithFreshStats ()
	{
		Spawn();
		int left = (int)Room(List.nw_room_key_game_time);
		Do("wait 10");
		// Ten seconds of waiting take between 9 and 11 off the room clock.
		Assert.InRange((int)Room(List.nw_room_key_game_time), left - 11, left - 9);
		// Kills are set directly so there is a stat for the next match to clear.
		PlayerSync.current.SyncValue(PhotonNetwork.player, (byte)Syncer.killsIndex, 3);
		Do("wait 290");
		Assert.Equal(List.game_status_waiting, Room(List.nw_room_key_game_status));
		Assert.Contains("Victory", Show());
		// After the summary a countdown to the next match shows. Twelve seconds on, the next match
		// is running, with its clock within 3 seconds of the default and the kills back at 0.
		Do("wait 10");
		Assert.Contains("Next match in: ", Show());
		Do("wait 12");
		Assert.Equal(List.game_status_running, Room(List.nw_room_key_game_status));
		Assert.InRange((int)Room(List.nw_room_key_game_time), List.nw_room_default_gametime - 3, List.nw_room_default_gametime);
		Assert.Equal(0, Value(PhotonNetwork.player, Syncer.killsIndex));
		Do("call UIPerks.Ready", "wait 2");
		Assert.Contains("text_timeleft: 4:", Show("MatchInfo"));
	}

	[Fact]
	public void InMatchScreensOpenAndCloseOverTheMatch ()
	{
		JoinMatch();
		Do("call UIScreensController.ShowOptions", "wait 0.5");
		Assert.True(Get<SettingsUIController>().optionsParent.activeSelf);
		Do("call SettingsUIController.Close", "call UIScreensController.ShowLoadout", "wait 0.5");
		Assert.True(Get<LoadoutUIController>().loadoutParent.activeSelf);
		Do("call LoadoutUIController.OpenStore", "wait 0.5");
		Assert.True(Get<StoreScreenController>().storeParent.activeSelf);
		// Opening the store from the loadout hides the loadout.
		Assert.False(Get<LoadoutUIController>().loadoutParent.activeSelf);
		Do("call StoreScreenController.CloseStore", "wait 0.5");
		Assert.False(Get<StoreScreenController>().storeParent.activeSelf);
		Assert.True(Get<LoadoutUIController>().loadoutParent.activeSelf); // back to the loadout the store was opened from
		Do("call LoadoutUIController.CloseLoadout", "call UIScreensController.OpenChat", "wait 0.5");
		Assert.True(Get<UIChat>().gameObject.activeInHierarchy);
		float x = Get<UIPauseMenu>().menu.localPosition.x;
		Do("call UIPauseMenu.ToggleOpen", "wait 1");
		// Rounded to whole numbers, the menu's x before and after the toggle must differ, so the
		// pause menu has slid.
		Assert.NotEqual(x, Get<UIPauseMenu>().menu.localPosition.x, 0);
		Do("call UIScreensController.OpenStore", "call StoreScreenController.CloseStore", "wait 0.5"); // over the match
		// The player info panel is shown again once the store closes over the match.
		Assert.True(Get<UIScreensController>().playerInfo.gameObject.activeSelf);
	}

	[Fact]
	public void JoiningPlayersGetValuesAndRemotePlayersFollowTheirUpdates ()
	{
		Spawn();
		Do("remote join Bob");
		// Bob's join makes this client send an SV call that carries its own player and the health
		// index.
		Assert.Contains(PhotonRemote.Sent, s => s.method == "SV" && (PhotonPlayer)s.args[0] == PhotonNetwork.player && (byte)s.args[1] == Syncer.healthIndex);
		Transform bob = BobInFront(8).transform;
		Do("remote move Bob 5 0 5", "wait 0.1");
		// One update 0.1 seconds later must leave Bob more than 1 away from the target, so the
		// position is approached gradually rather than snapped.
		Assert.True(Vector3.Distance(bob.position, new Vector3(5, 0, 5)) > 1f);
		// After 30 more updates over 3 seconds, Bob must be within 0.1 of the target.
		for (int i = 0; i < 30; i++) Do("remote move Bob 5 0 5", "wait 0.1");
		Assert.True(Vector3.Distance(bob.position, new Vector3(5, 0, 5)) < 0.1f);
	}
}
