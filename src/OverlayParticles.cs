using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Particles drawn over the screen (level up, attack ready, full counter bars). Each name is one
/// effect from Resources "Particle/Overlay/name", made on first use and replayed after.
/// </summary>
public static class OverlayParticles
{
    static Dictionary<string, GameObject> shown = new Dictionary<string, GameObject>();
    static List<string> fullCounter = new List<string>();

    public static void ShowParticles(string name, Vector3 pos)
    {
        GameObject effect;
        // A scene load destroys the effects, so a stale entry is made again.
        if (!shown.TryGetValue(name, out effect) || effect == null)
        {
            effect = UnityEngine.Object.Instantiate(Resources.Load<GameObject>("Particle/Overlay/" + name));
            effect.name = name;
            shown[name] = effect;
        }
        effect.SetActive(true);
        effect.transform.position = pos;
        effect.GetComponent<ParticleSystem>().Play();
    }

    /// <summary>
    /// A full counter effect: shown like the others and stopped all at once by FinishFC.
    /// </summary>
    public static void FC(string name, Vector3 pos)
    {
        ShowParticles(name, pos);
        if (!fullCounter.Contains(name))
        {
            fullCounter.Add(name);
        }
    }

    public static void Stop(string name)
    {
        GameObject effect;
        if (shown.TryGetValue(name, out effect) && effect != null)
        {
            effect.GetComponent<ParticleSystem>().Stop();
            effect.SetActive(false);
        }
    }

    public static void FinishFC()
    {
        foreach (string name in fullCounter)
        {
            Stop(name);
        }
        fullCounter.Clear();
    }
}
