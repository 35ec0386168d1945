using System.Collections.Generic;
using System.Collections;
using UnityEngine;

public class ColliderCollectable : MonoBehaviour
{
    public BoxCollider boxCollider;

    public ParticleSystem brokenParticle;//particle after the item is broken
    public ParticleSystem normalParticle;//particle while the item is intact

    public int ID;
    void Awake()
    {
        brokenParticle.gameObject.SetActiveRecursively(false);
    }

    public void ToDestroy(float time)
    {
        if (boxCollider == null)
            boxCollider = gameObject.GetComponent<BoxCollider>();
        boxCollider.enabled = false;
        StartCoroutine(WaitingToDestroy(time));
    }

    IEnumerator WaitingToDestroy(float time)
    {
        normalParticle.gameObject.SetActiveRecursively(false);
        brokenParticle.gameObject.SetActiveRecursively(true);
        brokenParticle.Play();
        yield return new WaitForSeconds(0.1f);
        gameObject.renderer.enabled = false;
        brokenParticle.gameObject.SetActiveRecursively(false);
        yield return new WaitForSeconds(time);
        Destroy(gameObject);
    }
}
