using UnityEngine;
using System.Collections;

/// <summary>
/// Automatically destroys particle system when it is finished.
/// Has an option to wait for all particles to disappear before destructing.
/// </summary>
[RequireComponent(typeof(ParticleSystem))]
public class WFX_AutoDestructShuriken : MonoBehaviour
{
    public bool OnlyDeactivate;

    void OnEnable()
    {
        // Started on every enable, so an object only deactivated is checked again when reused.
        StartCoroutine("CheckIfAlive");
    }

    IEnumerator CheckIfAlive()
    {
        while (true)
        {
            // Checked every half second, so removal can lag the last particle by up to 0.5 s;
            // children count too.
            yield return new WaitForSeconds(0.5f);
            if (!particleSystem.IsAlive(true))
            {
                if (OnlyDeactivate)
                {
                    gameObject.SetActive(false);
                }
                else
                    Destroy(gameObject);
                break;
            }
        }
    }
}
