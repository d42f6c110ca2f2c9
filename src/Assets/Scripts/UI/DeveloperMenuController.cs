/*
 * Shows one of three tab panels (changelog, roadmap, credits) by toggling each CanvasGroup's alpha
 * and raycast blocking. At start it also fills the changelog and roadmap Text fields from
 * hard-coded strings. Each Select method first hides all three panels through DeselectAll and then
 * reveals its own, so after any call exactly one panel is visible and clickable. SendMessage opens
 * an external feedback page in the system browser.
 */
using UnityEngine;
using UnityEngine.UI;

public class DeveloperMenuController : MonoBehaviour 
{
	/// <summary>
	/// Panels are hidden with alpha 0 rather than deactivated, so their GameObjects stay active.
	/// Setting blocksRaycasts to false is what stops a hidden panel from catching taps meant for
	/// the visible one.
	/// </summary>
	public CanvasGroup changelogGroup;
	public CanvasGroup roadmapGroup;
	public CanvasGroup creditsGroup;

	/// <summary>
	/// Receives the changelog string once in Start, and nothing else in this class writes to it.
	/// </summary>
	public Text changelogText;
	public Text roadmapText;
	/// <summary>
	/// This is a verbatim (@) literal, so the line breaks and blank lines between versions are kept
	/// as written and appear as-is in the Text, with the newest version first. A double quote
	/// inside it would have to be written twice.
	/// </summary>
	protected string changelog = 
	@"Alpha 0.5.3
+4 new weapons! Check them out in the loadout
+4 new skins!
+Max level raised to 25 from 20
+Balance changes


Alpha 0.5.2
+Cloud save! Progress will be saved (hopefully, still WIP) if you are connected to Google Play Services
+Integrated Google Play Services
+Rotate touch area in the loadout is now correct on all sceen sizes
+Added detail to the smear maker, canned heat and the decorator
+Updated weapon icons
+Fixed a bug where the default name would be null


Alpha 0.5.1
+Added skins! You can now unlock different player skins in the loadout (WIP)
+Loadout improvements
+Bugfixes


Alpha 0.5.0
+New map! Battle players in Greece!


Alpha 0.4.2
+Rocket jumping! You can now fire into the ground to make a high jump
+New premium weapon!
+Buffed all machineguns
+Enemies will no longer be affected by explosion forces
+Attempted fix for not being able to join matches
+Added weapon names and short description
+Weapon stat 'ease of use' switched to clip size
+Weapon stats will now show the correct value
+Increased aim assist distance
+Added loadout animations to weapons that only animate when fired
+Added fail safe for team handling
+Backend changes regarding projectiles
+Damage upgrade now affects machineguns as well
+Reverted back to percent for damage upgrades
+Small fixes, balance changes and improvements
+UI changes


Alpha 0.4.1
+Added support for simple weapon animations
+Added animation to the triple cannons
+New premium category together with a weapon
+Reworked loadout screen, improvements will follow (equipped weapon will be reset to default)


Alpha 0.4.0
+3 New weapons! All three are part of a new weapon class which will be expanded!
+You will now see other player's muzzleflashes
+Doubled the amount of coins you get for each match
+Added a new coin option


Alpha 0.3.6
+Added option to rate the game
+Small UI changes


Alpha 0.3.5
+Matches are now 5 minutes long (previously 10)
+Fixed lag when killing another player
+Fixed an issue where the game would get stuck on the loading screen
+You will now get coins for every match, win and level instead of for kills
+Fixed a bug where max level players would see the wrong amount of xp
+Moved a healthpack on the Japan map
+Updated match reward UI
+Balance changes


Alpha 0.3.4
+Changed to a cleaner and more beautiful font!
+Added an aim assist option - available in the 'gameplay' settings (work in progress)
+Added gamemode icons
+Fixed stuttering issues in the menu
+Max render scale is now 100%
+Fixed a bug where the joystick would disappear when set to static


Alpha 0.3.3
+You will now see what weapon was used to kill you
+Reworked killfeed - bugfixes, smoother animations and optimisations
+Fixed a bug where the game counter would stop if the host closed the game
+Fixed issues when joining a match where the host had closed the game
+Menu optimisations


Alpha 0.3.2
+Balance changes
+Changes to the upgrade system
+New icons for all purchases


Alpha 0.3.1
+Changed the menu theme to increase contrast
+Fixed a bug where your player name would reset
+Updated the game's icon


Alpha 0.3.0
+New map! Battle players in the mayan ruins in Mexico!


Alpha 0.2.8/0.2.9:
+Hotfix for game breaking bug where you would not get the kill of a player in free for all


Alpha 0.2.7:
+Large optimisation of the player indicators - expect a noticeable performance gain!
+Added more coin options


Alpha 0.2.6:
+Netcode optimisation - the game no longer send player input to rotate the thruster - uses velocity instead
+Netcode optimisation - the game now send two shorts instead of one Vector2 for rotation syncing
+Netcode optimisation - decreased the tickrate from 12 to 10 - should help with lag on full servers
+Network players should now move and rotate more smoothly, especially if their sendrate is compromised
+Small main menu changes


Alpha 0.2.5:
+New weapon! You can now unlock the dual grenade launcher
+Large performance improvements due to a reworked syncing system. Further optimisations will follow, but for now it should be viable to play on full servers! This will also allow us to start adding more weapons and maps.
+Netcode optimisations - the game now combines body and head rotations and sends it as one package
+Balance changes
+Egypt map mesh fix
+Updated upgrade descriptions
+Removed christmas theme


Alpha 0.2.4:
+You can now customise the buttons position and size! Can be found in the settings menu under the 'controls' tab

Alpha 0.2.3:
+New chat added! You can now talk to other players in the server
+Increased the size of the health pickups hitbox


Alpha 0.2.2:
+Fixed major issues with team handling - both in FFA and TDM
+Fixed a bug where your HP would reset when a player connected
+Decreased load time when loading a map
+New loading screen which covers the whole screen


Alpha 0.2.1:
+Egypt map changes - now a bit smaller and more details
+Drastically decreased load time when opening the game
+Reduced memory usage
+Fixed a bug where you could click on full servers


Alpha 0.2.0:
+New map - battle players in Egypt!
+New 'map' tab in the matchmaker
+Added support for multiple maps by building scene on load
+Removed all image effects since they were causing problems
+Network optimisations - should decrease disconnects
+Optimised menu mesh and rebuilt lighting
+Fixed menu lag that would be present on some devices
+Fixed a bug where the slow motion effect wouldn't stop


Alpha 0.1.18:
+Messages will now show when players join/leave your server


Alpha 0.1.17:
+Self damage has been decreased to 25% from 50%
+Coins will now be added immediately after a kill
+Teammates indicators will now always be visible
+Lowered jet engine sound
+Moved player indicator up
+Optimisation regarding the player indicators
+Reduced memory usage
+Reduced performance taken by textures
+Fixed a bug where the colors would change when setting texture quality to low


Alpha 0.1.16:
Rocket Shock 3D has released in Alpha! Look forward to many updates and a lot more content!";

	/// <summary>
	/// This literal is also verbatim, so the blank lines between planned items show as spacing, and
	/// it ends with one more line break after the last item.
	/// </summary>
	protected string roadmap = 
	@"Planned features for upcoming versions:

Optimisation and fix lag with full servers - performance is very important to us and we'll do our best to fix the lag that occurs when there are many people in a server.

More maps - adding more maps is a priority, they will be added consistently and one by one.

New weapons - As with the maps, more weapons will constantly be added, not only rockets/grenade launchers but also other types of weapons!

Tutorial - A quick tutorial will be added for new players to get an introdution to the game.

Different game modes - The currently planned gamemodes are Domination and King of the hill.

Friends - You will have the ability to add and join friends

Daily rewards.

Change how different sceens are handled - as you might notice there are some problems with menus overlaying each others. The system for how menus are handled will be reworked and improved.

";

	/// <summary>
	/// Calling SelectChangelog here makes the changelog the visible tab whenever the menu starts,
	/// overriding whatever alpha and raycast settings the panels had in the scene.
	/// </summary>
	protected void Start ()
	{
		SelectChangelog ();
		changelogText.text = changelog;
		roadmapText.text = roadmap;
	}

	/// <summary>
	/// DeselectAll has to run first; without it, a previously selected panel would stay visible and
	/// clickable alongside this one.
	/// </summary>
	public void SelectChangelog ()
	{
		DeselectAll ();
		changelogGroup.alpha = 1;
		changelogGroup.blocksRaycasts = true;
	}

	/// <summary>
	/// Follows the same hide-all-then-show pattern as SelectChangelog, applied to the roadmap
	/// panel.
	/// </summary>
	public void SelectRoadmap ()
	{
		DeselectAll ();
		roadmapGroup.alpha = 1;
		roadmapGroup.blocksRaycasts = true;
	}

	/// <summary>
	/// No Text is assigned for credits here, so this panel shows whatever content it already holds
	/// in the scene.
	/// </summary>
	public void SelectCredits ()
	{
		DeselectAll ();
		creditsGroup.alpha = 1;
		creditsGroup.blocksRaycasts = true;
	}

	/// <summary>
	/// Resets all three panels to invisible and click-through. The Select methods rely on this to
	/// leave exactly one panel active, so a panel added to this menu would need its own lines here
	/// as well.
	/// </summary>
	void DeselectAll ()
	{
		changelogGroup.alpha = 0;
		changelogGroup.blocksRaycasts = false;

		roadmapGroup.alpha = 0;
		roadmapGroup.blocksRaycasts = false;

		creditsGroup.alpha = 0;
		creditsGroup.blocksRaycasts = false;
	}

	/// <summary>
	/// Because it takes no parameters, this method sits beside the inherited
	/// Component.SendMessage(string) overloads instead of hiding them. Calls that pass a method
	/// name still reach Unity's messaging version.
	/// </summary>
	public void SendMessage()
	{
		Application.OpenURL("http://feedback.example/bugsandfeedback");
	}
}
