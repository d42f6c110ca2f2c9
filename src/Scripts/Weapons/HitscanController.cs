using UnityEngine;

public class HitscanController : MonoBehaviour
{
    [Header("Hitscan Variables")]
    /// <summary>
    /// Max distance for hitscan raycast.
    /// </summary>
    public float hitscanDistance = 1000;

    /// <summary>
    /// Layermask for Hitscan raycast.
    /// </summary>
    public LayerMask hitscanHitMask;

    /// <summary>
    /// Reference to the transform attached to the object this script is attached to.
    /// </summary>
    private Transform t;

    /// <summary>
    /// Set starting variables.
    /// </summary>
    private void Start ()
    {
        t = transform;
	}

    /// <summary>
    /// Raycase with the set parameters and deal damage to the object that is hit by the raycast and has a photonplayer as owner.
    /// </summary>
    /// <param name="_damage">Amount of damage the raycast will deal.</param>
    /// <param name="_damageDropoff">Damage dropoff for the damage.</param>
    /// <param name="_minDamage">Minimal amount of damage.</param>
    /// <param name="_owner">PhotonPlayer that the raycast will attribute damage to.</param>
    public void Hitscan(int _damage, float _damageDropoff, int _minDamage, PhotonPlayer _owner)
    {
        // Only the shooter's own client raycasts and applies damage, so one shot is not counted
        // once per client.
        if (_owner != PhotonNetwork.player) { return; }

        if (Physics.Raycast(t.position, t.forward, out RaycastHit _hit, hitscanDistance, hitscanHitMask))
        {
            // Sparks appear on any hit, including walls and teammates.
            GameObject _hitSparks = Pool.current.GetObject(Pool.ObjectType.sparks_hit);

            _hitSparks.transform.position = _hit.point;

            _hitSparks.SetActive(true);

            PhotonView _view = _hit.transform.GetComponent<PhotonView>();

            // Damage needs both players to carry a team property, different teams, and a target
            // other than the shooter. A missing team property means no damage.
            if (_owner.CustomProperties.TryGetValue(List.nw_player_key_team, out object _attackedByObject) && _view != null &&
                _view.owner.CustomProperties.TryGetValue(List.nw_player_key_team, out object _attackedTeamObject) &&
                (int)_attackedByObject != (int)_attackedTeamObject &&
                _view.owner != _owner)
            {
                // Example: 50 damage, dropoff 0.5, hit 40 units away gives 50 − 20 = 30. The
                // result is then raised to at least _minDamage.
                _damage -= (int)(_damageDropoff * Vector3.Distance(t.position, _hit.point));

                _damage = Mathf.Clamp(_damage, _minDamage, 99999);

                PlayerHealthFast _fast = _hit.transform.GetComponent<PlayerHealthFast>();
                
                if(_fast != null)
                {
                    _fast.ModifyHealth(-_damage, _owner, t.position);
                }
            }
        }
    }
}
