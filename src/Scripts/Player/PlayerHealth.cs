/*
 * Keeps a player's health in Photon player custom properties and turns drops in that value into
 * hit, kill and death bookkeeping. The owner sets max health from its health upgrade level and
 * publishes hp and max. TakeDamage first broadcasts the SL RPC so every client records the
 * attacker and the amount, then writes the reduced hp to the owner's properties. When those
 * properties change, each client compares the new hp with its cached one. Only the client whose
 * local player is the recorded attacker, and not the victim, credits score, damage, kills and
 * streak. The victim's own client records the death. While the room status is waiting, changes are
 * ignored.
 */
using UnityEngine;
using System.Collections;
using Hashtable = ExitGames.Client.Photon.Hashtable;
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;

[RequireComponent(typeof(PlayerView))]
public class PlayerHealth : Photon.MonoBehaviour {

    protected PlayerView playerView;
    protected Transform t;

    [Header("Health options")]
    protected ObscuredInt hp;
    public ObscuredInt maxHpStandard;
    protected ObscuredInt maxHp;
    public int minHp;

    protected PhotonPlayer latestOwner;
    protected int latestDamage;

    /// <summary>
    /// Per-axis scale for the knockback applied in SL.
    /// </summary>
    public Vector3 explosionForce = new Vector3(10, 10, 10);

    protected void OnEnable() {
        playerView = GetComponent<PlayerView>();
        // hp equals maxHp here, so SetupHealth sees a full player and raises hp to the newly
        // computed maximum.
        hp = maxHp;

        if (photonView.isMine) {
            SetupHealth();
        }
    }

    protected void Start() {
        t = transform;
    }

    /// <summary>
    /// On each player join, the owner publishes hp and max again.
    /// </summary>
    protected void OnPhotonPlayerConnected() {
        if(photonView.isMine) {
            SetupHealth();
        }
    }

    protected void SetupHealth() {
        object health_level;

        // Without a health level property, maxHp is left unchanged but is still published.
        if (PhotonNetwork.player.CustomProperties.TryGetValue(List.nw_player_key_health_level, out health_level)) {
            bool fullHealth = hp == maxHp;
            // With 100 standard, level 2 and 10 points per upgrade, the maximum becomes 120.
            maxHp = (int)maxHpStandard + (int)health_level * List.healtpoints_per_upgrade;
            // A full player stays full after the maximum changes; a damaged player keeps their
            // current hp.
            if (fullHealth) {
                hp = maxHp;
            }
        }

        Values.HealthMax = maxHp;
        SyncPlayerHealth(hp);
    }

    public void TakeDamage(int _damage, PhotonPlayer _projectileOwner, Vector3 _position) {
        // The RPC sets latestOwner and latestDamage on every client, and the property handler
        // reads them later.
        photonView.RPC("SL", PhotonTargets.All, _projectileOwner, _damage, _position);

        object player_hp;

        // The damage is applied to the published hp, not the local cache, and is skipped if that
        // key is absent. The result is clamped to [minHp, maxHp], so a negative value heals only
        // up to max.
        if (photonView.owner.CustomProperties.TryGetValue(List.nw_player_key_hp, out player_hp)) {
            ObscuredInt currentHp = (int)player_hp - _damage;
            currentHp = Mathf.Clamp(currentHp, minHp, maxHp);
            SyncPlayerHealth(currentHp);
        }
    }

    /// <summary>
    /// hp and max are written together because the change handler reads both keys from the same
    /// update.
    /// </summary>
    protected void SyncPlayerHealth(int _hp) {
        Hashtable syncHP = new Hashtable() {
            {List.nw_player_key_hp, _hp },
            {List.nw_player_key_hp_max, (int)maxHp }
        };

        photonView.owner.SetCustomProperties(syncHP);
    }

    [PunRPC]
    protected void SL(PhotonPlayer _projectileOwner, int _damage, Vector3 _dmgPos) {
        latestOwner = _projectileOwner;
        latestDamage = _damage;

        if(photonView.isMine) {
            Events.EventDamagedPlayer(_dmgPos);

            PlayerController controller = GetComponent<PlayerController>();
            if (controller != null) {
                Vector3 vectorToSource = _dmgPos + new Vector3(0, 1.5f, 0) - t.position; // Last value for Test, 1.5f = Head of player
                vectorToSource.Normalize();
                Vector3 appliedForce = new Vector3(-vectorToSource.x * explosionForce.x, vectorToSource.y * explosionForce.y, -vectorToSource.z * explosionForce.z);
                controller.AddExplosionForce(appliedForce);
            }
        }
    }

    protected void OnPhotonPlayerPropertiesChanged(object[] _object) {
        object room_status;
        if (PhotonNetwork.room.CustomProperties.TryGetValue(List.nw_room_key_game_status, out room_status) && (int)room_status == List.game_status_waiting) {
            return;
        }

        // Only updates to this view's owner that include the hp key are handled.
        if (_object.ContainsPlayer(photonView.owner) && _object.ContainsProperty(List.nw_player_key_hp)) {
            PhotonPlayer objectPlayer = _object[0] as PhotonPlayer;
            Hashtable playerProperties = _object[1] as Hashtable;
            ObscuredInt currentHp = (int)playerProperties[List.nw_player_key_hp];
            ObscuredInt currentMaxHp = (int)playerProperties[List.nw_player_key_hp_max];

            // Only a drop in hp counts as a hit; equal or higher values are just copied.
            if (currentHp < hp) {
                bool securityCheck = false;

                // True only on the attacker's own client, and never when the attacker is the
                // victim, so each hit is credited once.
                if (PhotonNetwork.player == latestOwner && photonView.owner != latestOwner) {
                    securityCheck = true;
                }

                if (securityCheck) {
                    // Credit is capped at the hp the victim had left: with 30 hp and 50 damage, 30
                    // is credited.
                    latestDamage = Mathf.Clamp(latestDamage, 0, hp);
                    AddScoreToShooter(latestDamage);
                    AddDamageToShooter(latestDamage);
                    Events.EventPlayerHit(latestOwner, latestDamage);
                }

                hp = currentHp;
                maxHp = currentMaxHp;

                // The death reaction runs on every client, but only the victim's own client counts
                // the death.
                if (hp <= minHp) {
                    // Other reaction to death

                    if (photonView.isMine) {
                        AddDeathToPlayer();
                    }

                    playerView.InitDeath();

                    // The kill points come from an optional room setting, while the streak and
                    // kill count always rise.
                    if (securityCheck) {
                        object points_for_kill;
                        if (PhotonNetwork.room.CustomProperties.TryGetValue(List.nw_room_key_points_kill, out points_for_kill)) {
                            AddScoreToShooter((int)points_for_kill);
                        }
                        AddToShooterKillstreak();
                        AddKillToShooter();
                    }

                    Events.EventPlayerKilled(latestOwner, photonView.owner);
                }
            }
            else {
                hp = currentHp;
                maxHp = currentMaxHp;
            }

            // Only the client that owns the changed player updates its HUD value.
            if(PhotonNetwork.player == objectPlayer) {
                UpdateLocalHp();
            }
        }
    }

    /// <summary>
    /// The score is written to the local player's properties and only if a score already exists.
    /// The points upgrade adds a percentage: 30 points at level 2 with 5 percent per level gives 30
    /// + 3 = 33.
    /// </summary>
    protected void AddScoreToShooter(int _score) {
        object currentScore;

        if (PhotonNetwork.player.CustomProperties.TryGetValue(List.nw_player_key_score, out currentScore)) {
            object points_level;
            if (PhotonNetwork.player.CustomProperties.TryGetValue(List.nw_player_key_points_level, out points_level)) {
                _score += (int)(_score * 0.01f * ((int)points_level * LoadoutList.upgrade_points_amount_percent));
            }

            ObscuredInt newScore = (int)currentScore + _score;

            Hashtable scoreProp = new Hashtable() {
            { List.nw_player_key_score, (int)newScore }
            };

            PhotonNetwork.player.SetCustomProperties(scoreProp);
        }
    }

    protected void AddDamageToShooter(int _damage) {
        object currentDmg;

        if (PhotonNetwork.player.CustomProperties.TryGetValue(List.nw_player_key_dmg, out currentDmg)) {
            ObscuredInt newDmg = (int)currentDmg + _damage;

            Hashtable dmgProp = new Hashtable() {
                { List.nw_player_key_dmg, (int)newDmg }
            };

            PhotonNetwork.player.SetCustomProperties(dmgProp);
        }
    }

    protected void AddDeathToPlayer() {
        object currentDeath;

        if (PhotonNetwork.player.CustomProperties.TryGetValue(List.nw_player_key_deaths, out currentDeath)) {
            ObscuredInt newDeath = (int)currentDeath + 1;

            // A death also resets the current kill streak in the same write.
            Hashtable deathProp = new Hashtable() {
                { List.nw_player_key_deaths, (int)newDeath },
                { List.nw_player_key_kill_streak, 0 }
            };

            PhotonNetwork.player.SetCustomProperties(deathProp);
        }
    }

    protected void AddKillToShooter() {
        object currentKill;

        if (PhotonNetwork.player.CustomProperties.TryGetValue(List.nw_player_key_kills, out currentKill)) {
            Hashtable killProp = new Hashtable() {
                { List.nw_player_key_kills, (int)currentKill + 1 }
            };

            PhotonNetwork.player.SetCustomProperties(killProp);
        }
    }
    
    protected void AddToShooterKillstreak() {
        object currentStreak;
        object currentMaxStreak;

        // Both streak keys must exist. The maximum rises only when the new streak exceeds it: a
        // streak of 4 with a max of 4 becomes 5 and 5.
        if (PhotonNetwork.player.CustomProperties.TryGetValue(List.nw_player_key_kill_streak, out currentStreak) && PhotonNetwork.player.CustomProperties.TryGetValue(List.nw_player_key_kill_streak_max, out currentMaxStreak)) {
            ObscuredInt newStreak = (int)currentStreak + 1;
            ObscuredInt newMaxStreak = (int)currentMaxStreak;

            if((int)newStreak > (int)currentMaxStreak) {
                newMaxStreak = newStreak;
            }

            Hashtable killStreakProp = new Hashtable() {
                { List.nw_player_key_kill_streak, (int)newStreak },
                { List.nw_player_key_kill_streak_max, (int)newMaxStreak }
            };

            PhotonNetwork.player.SetCustomProperties(killStreakProp);
        }
    }

    protected void UpdateLocalHp() {
        Values.HealthCurrent = (int)hp;
    }
}
