/*
 * Applies one material, loaded from Resources at "Skins/COLORS_PLAYER_" plus an index, to every
 * listed mesh; with assignOwnSkin set, Start takes the index from the owner's synced skin slot.
 */
using UnityEngine;

public class PlayerSkin : Photon.MonoBehaviour {

	public MeshRenderer[] playerMeshes;
	public bool assignOwnSkin;

	private string defaultPath = "Skins/COLORS_PLAYER_";

	void Start () {

		if (assignOwnSkin && photonView != null) {

			int _skinIndex = PlayerSync.current.GetPlayerValue (photonView.owner, Syncer.skinIndex);

			SetSkin (_skinIndex);
		}
	}

	public void SetSkin (int _skinIndex) {

		Material skin = Resources.Load (defaultPath + _skinIndex.ToString (), typeof(Material)) as Material;

		for (int i = 0; i < playerMeshes.Length; i++) {
			
			playerMeshes[i].material = skin;
		}
	}

}
