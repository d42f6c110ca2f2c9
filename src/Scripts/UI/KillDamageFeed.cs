/*
 * Shows a text for the damage dealt or the player killed, and hides it showTime seconds after the
 * latest call; each text has its own timer.
 */
using UnityEngine;
using UnityEngine.UI;

// Pops up the damage dealt and the players killed by the local player
public class KillDamageFeed : MonoBehaviour
{
    public Text hitText;
    public Text killText;
    public float showTime = 1.5f;

    public void HitPlayer (int _damage)
    {
        hitText.text = List.ui_prefix_enemy_hit + _damage;
        hitText.enabled = true;
        // Cancelling first restarts the timer, so the timer from an earlier hit can't hide the
        // text shown for a newer one.
        CancelInvoke("HideHit");
        Invoke("HideHit", showTime);
    }

    public void KilledPlayer (PhotonPlayer _victim)
    {
        killText.text = List.ui_prefix_enemy_kill + " " + _victim.NickName;
        killText.enabled = true;
        CancelInvoke("HideKill");
        Invoke("HideKill", showTime);
    }

    [Beebyte.Obfuscator.SkipRename]
    protected void HideHit ()
    {
        hitText.enabled = false;
    }

    [Beebyte.Obfuscator.SkipRename]
    protected void HideKill ()
    {
        killText.enabled = false;
    }
}
