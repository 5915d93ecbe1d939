using UnityEngine;

/// <summary>
/// Combat particles: effects on the player picked by name, slashes and the full counter's final
/// hit on the current enemy. The rig follows the player from room to room.
/// </summary>
public class ParticleController : MonoBehaviour
{
    // Each one is played by its GameObject's name (Damage, Miss, Potion, slashes...).
    public ParticleSystem[] Particles;
    // Slash on the enemy, indexed by the hit type: 0 up, 1 center, 2 down, 3 state.
    public ParticleSystem[] EnemyParticles;
    public ParticleSystem FinalHit;

    Vector3 offset;

    void Start()
    {
        offset = transform.position - CombatGameController.instance._player.transform.position;
    }

    public void ExecuteParticle(string name)
    {
        foreach (ParticleSystem ps in Particles)
        {
            if (ps.name == name)
            {
                ps.Play();
                return;
            }
        }
        Debug.LogWarning("No particle " + name);
    }

    public void ExecuteParticleEnemy(int type)
    {
        PlayOnEnemy(EnemyParticles[type]);
    }

    public void ExecuteFinalHit()
    {
        PlayOnEnemy(FinalHit);
    }

    void PlayOnEnemy(ParticleSystem ps)
    {
        GameObject enemy = CombatGameController.instance._currentEnemy;
        if (enemy != null)
        {
            ps.transform.position = enemy.GetComponent<Enemy>().ParticlePosition.transform.position;
        }
        ps.Play();
    }

    /// <summary>
    /// After a room move the player stands one backdrop further: the rig keeps its offset to it.
    /// </summary>
    public void ActualizePosition()
    {
        transform.position = CombatGameController.instance._player.transform.position + offset;
    }
}
