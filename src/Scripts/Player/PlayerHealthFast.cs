/*
 * Runs the same health flow as PlayerHealth, but values travel through Syncer and PlayerSync index
 * slots instead of Photon custom properties. On enable, the owner computes its maximum from the
 * health upgrade level and publishes hp and max. ModifyHealth takes a signed amount, broadcasts
 * the SL RPC, and writes the clamped new hp based on the synced values. Every copy listens to
 * PlayerSync.onPlayerSyncedValue from OnEnable to OnDisable and, for its owner's health slot,
 * credits the attacker's client and handles death.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;
using System.Collections.Generic;

public class PlayerHealthFast : Photon.MonoBehaviour {

    private PlayerView playerView;
    private Transform t;

    [HideInInspector] public ObscuredInt hp;
    [HideInInspector] public ObscuredInt maxHp;
    public ObscuredInt maxHpStandard = 100;
    public ObscuredInt minHp = 0;

    public Vector3 explosionForce;
    Vector3 damageDirectionOffset = new Vector3(0, 1.5f, 0); // Last value for Test, 1.5f = Head of player

    private PhotonPlayer latestAttacker;
    private ObscuredInt latestAmount;

    private void OnEnable() {
        playerView = GetComponent<PlayerView>();
        t = transform;

        // Without a health level property, hp and maxHp keep their current values but are still
        // published and shown.
        if (photonView.isMine) {
            object health_level;

            if (PhotonNetwork.player.CustomProperties.TryGetValue(List.nw_player_key_health_level, out health_level)) {
                maxHp = (int)maxHpStandard + (int)health_level * List.healtpoints_per_upgrade;
                hp = maxHp;
            }
            SyncCurrentHealth();
            UpdateLocalHp();
        }

        // Every copy subscribes, not just the owner, because each one must detect hits and deaths.
        PlayerSync.onPlayerSyncedValue += OnSyncerValueChanged;
    }
    
    private void OnDisable() {
        PlayerSync.onPlayerSyncedValue -= OnSyncerValueChanged;
    }

    public void SyncCurrentHealth() {
        if(photonView.isMine) {
            // Only the owner writes its own health slots.
            Syncer.Sync(PhotonNetwork.player, (byte)Syncer.healthIndex, hp);
            Syncer.Sync(PhotonNetwork.player, (byte)Syncer.healthMaxIndex, maxHp);
        }
    }

    /// <summary>
    /// Negative amounts damage and positive ones heal. The result is the synced current hp plus the
    /// amount, clamped to [0, synced max]: 80 with −30 gives 50, and −99999 gives 0.
    /// </summary>
    public void ModifyHealth(int _amount, PhotonPlayer _attacker, Vector3? _damagePos) {
        photonView.RPC("SL", PhotonTargets.All, _attacker, _amount, _damagePos);

        PlayerValues playerValues = PlayerSync.current.GetPlayerValues(photonView.owner);
        int currentHp = playerValues.values[Syncer.healthIndex];
        int newAmount = currentHp + _amount;
        newAmount = Mathf.Clamp(newAmount, 0, playerValues.values[Syncer.healthMaxIndex]);
        Syncer.Sync(photonView.owner, (byte)Syncer.healthIndex, newAmount);
    }

    [PunRPC]
    private void SL(PhotonPlayer _attacker, int _amount, Vector3 _damagePos) {
       // Only the owner reacts. Only negative amounts raise the damage event, and knockback
       // applies only when the owner is its own attacker, as with the terrain contact.
       if (photonView.isMine) {
            if(_amount < 0) {
                Events.EventDamagedPlayer(_damagePos);
            }

            if (_attacker == PhotonNetwork.player) {
                PlayerController controller = GetComponent<PlayerController>();
                if (controller != null) {
                    Vector3 vectorToSource = _damagePos + damageDirectionOffset - t.position;
                    vectorToSource.Normalize();
                    Vector3 appliedForce = new Vector3(-vectorToSource.x * explosionForce.x, vectorToSource.y * explosionForce.y, -vectorToSource.z * explosionForce.z);
                    controller.AddExplosionForce(appliedForce);
                }
            }
        }

        // Stored as a magnitude so healing and damage are credited the same way.
        latestAttacker = _attacker;
        latestAmount = Mathf.Abs(_amount);
    }

    private void OnSyncerValueChanged(PhotonPlayer _player, byte _index, int _value) {
        // Slot updates for other players are ignored.
        if(photonView.owner != _player) { return; }

        object room_status;
        if (PhotonNetwork.room.CustomProperties.TryGetValue(List.nw_room_key_game_status, out room_status) && (int)room_status == List.game_status_waiting) {
            return;
        }

        if (_index == Syncer.healthIndex) {
            PlayerValues playerValues = PlayerSync.current.GetPlayerValues(_player);
            ObscuredInt currentHp = playerValues.values[Syncer.healthIndex];
            ObscuredInt currentMaxHp = playerValues.values[Syncer.healthMaxIndex];

            // The branch also runs when the cached hp is already at or below minHp, which includes
            // a copy that has not yet received any value, since hp starts at 0.
            if (currentHp < hp || hp <= minHp) {
                bool securityCheck = false;

                // True only on the attacker's own client, and never when the attacker is the
                // victim.
                if (PhotonNetwork.player == latestAttacker && photonView.owner != latestAttacker) {
                    securityCheck = true;
                }

                if (securityCheck) {
                    // Credit is capped at the cached hp before it is overwritten.
                    latestAmount = Mathf.Clamp(latestAmount, 0, hp);
                    AddScoreToShooter(latestAmount);
                    AddDamageToShooter(latestAmount);
                    Events.EventPlayerHit(latestAttacker, latestAmount);
                }

                hp = currentHp;
                maxHp = currentMaxHp;

                if (hp <= minHp) {
                    // Other reaction to death

                    if (photonView.isMine) {
                        AddDeathToPlayer();
                    }

                    playerView.InitDeath();

                    if (securityCheck) {
                        object points_for_kill;
                        if (PhotonNetwork.room.CustomProperties.TryGetValue(List.nw_room_key_points_kill, out points_for_kill)) {
                            AddScoreToShooter((int)points_for_kill);
                        }
                        AddToShooterKillstreak();
                        AddKillToShooter();
                    }

                    Events.EventPlayerKilled(latestAttacker, photonView.owner);
                }
            }
            else {
                hp = currentHp;
                maxHp = currentMaxHp;
            }

            // Only the client owning the changed player updates its HUD values.
            if (PhotonNetwork.player == _player) {
                UpdateLocalHp();
            }
        }
    }

    private void UpdateLocalHp() {
        Values.HealthMax = maxHp;
        Values.HealthCurrent = hp;
    }

    #region ElsePlayerValues
    /// <summary>
    /// Score, like every helper below, is read from and written to the local player's own slots.
    /// The points upgrade adds a percentage after the sign is dropped.
    /// </summary>
    protected void AddScoreToShooter(int _score) {
        _score = Mathf.Abs(_score);
        object points_level;
        if (PhotonNetwork.player.CustomProperties.TryGetValue(List.nw_player_key_points_level, out points_level)) {
            _score += (int)(_score * 0.01f * ((int)points_level * LoadoutList.upgrade_points_amount_percent));
        }
        ObscuredInt currentScore = PlayerSync.current.GetPlayerValue(PhotonNetwork.player, Syncer.scoreIndex);
        Syncer.Sync(PhotonNetwork.player, (byte)Syncer.scoreIndex, currentScore + _score);
    }

    protected void AddDamageToShooter(int _damage) {
        _damage = Mathf.Abs(_damage);
        ObscuredInt currentDamage = PlayerSync.current.GetPlayerValue(PhotonNetwork.player, Syncer.damageIndex);
        Syncer.Sync(PhotonNetwork.player, (byte)Syncer.damageIndex, currentDamage + _damage);
    }

    /// <summary>
    /// A death also resets the current streak slot.
    /// </summary>
    protected void AddDeathToPlayer() {
        ObscuredInt currentDeaths = PlayerSync.current.GetPlayerValue(PhotonNetwork.player, Syncer.deathsIndex);
        Syncer.Sync(PhotonNetwork.player, (byte)Syncer.deathsIndex, currentDeaths + 1);
        Syncer.Sync(PhotonNetwork.player, (byte)Syncer.streakCurrentIndex, 0);
    }

    protected void AddKillToShooter() {
        ObscuredInt currentKills = PlayerSync.current.GetPlayerValue(PhotonNetwork.player, Syncer.killsIndex);
        Syncer.Sync(PhotonNetwork.player, (byte)Syncer.killsIndex, currentKills + 1);
    }

    /// <summary>
    /// After the increment, the maximum is raised to the current streak whenever the current
    /// exceeds it.
    /// </summary>
    protected void AddToShooterKillstreak() {
        ObscuredInt currentKillstreak = PlayerSync.current.GetPlayerValue(PhotonNetwork.player, Syncer.streakCurrentIndex);
        Syncer.Sync(PhotonNetwork.player, (byte)Syncer.streakCurrentIndex, currentKillstreak + 1);
        if (PlayerSync.current.GetPlayerValue(PhotonNetwork.player, Syncer.streakCurrentIndex) > PlayerSync.current.GetPlayerValue(PhotonNetwork.player, Syncer.streakMaxIndex)) {
            Syncer.Sync(PhotonNetwork.player, (byte)Syncer.streakMaxIndex, PlayerSync.current.GetPlayerValue(PhotonNetwork.player, Syncer.streakCurrentIndex));
        }
    }
   #endregion
}
