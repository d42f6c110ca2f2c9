/*
 * Spawns and removes a player's networked weapon and body objects. Only the owning client loads
 * them. It looks up the equipped weapon key from Prefs in Inventory.items and, on the first SKU
 * match, network-instantiates the prefab of that name and then a body prefab chosen by the
 * weapon's body type.
 */
using UnityEngine;
using System.Collections.Generic;

public class PlayerCustomization : Photon.MonoBehaviour {
    [HideInInspector] public GameObject currentWeapon;
    [HideInInspector] public GameObject currentBody;

    public void LoadPlayerObjects() {
        if (!photonView.isMine) { return; }
        LoadWeapon();
    }

    /// <summary>
    /// Destroys whichever of the two references is set; either can be null.
    /// </summary>
    public void CleanPlayerObjects() {
        if (currentWeapon != null) { PhotonNetwork.Destroy(currentWeapon); }
        if (currentBody != null) { PhotonNetwork.Destroy(currentBody); }
    }

    /// <summary>
    /// Acts only when both objects are set; otherwise neither explodes.
    /// </summary>
    public void ExplodeObjects() {
        if (currentWeapon != null && currentBody != null) {
            currentWeapon.GetComponent<PlayerObjectsController>().ExplodeObject();
            currentBody.GetComponent<PlayerObjectsController>().ExplodeObject();
        }
    }

    void LoadWeapon() {
        if (currentWeapon != null) { PhotonNetwork.Destroy(currentWeapon); }
        string weaponKey = Prefs.GetString(LoadoutList.weapon_equipped_key);
        List<Item> items = Inventory.items;
        // If no item's SKU equals the stored key, neither a weapon nor a body is spawned.
        for (int i = 0; i < items.Count; i++) {
            if (weaponKey == items[i].SKU) {
                PhotonNetwork.Instantiate(weaponKey, Vector3.zero, Quaternion.identity, 0);
                LoadBody(items[i].weapon.body);
                break;
            }
        }
    }

    void LoadBody(Weapon.Body _bodyType) {
        if (currentBody != null) { PhotonNetwork.Destroy(currentBody); }
        // Any body type other than single gets the dual body prefab.
        if (_bodyType == Weapon.Body.single) {
            PhotonNetwork.Instantiate("body_single", Vector3.zero, Quaternion.identity, 0);
        }
        else {
            PhotonNetwork.Instantiate("body_dual", Vector3.zero, Quaternion.identity, 0);
        }
    }
}
