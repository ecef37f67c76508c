/*
 * When the player enters the trigger, fades this object and its children to transparent, turns off
 * the collider, waits, fades back in and turns the collider on again. Start caches the renderers
 * and each material's starting colour; SetAlpha keeps that colour's RGB and changes only alpha.
 * isFading stays set for the whole cycle, so a new cycle can start only after the last one
 * finishes.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class FadeAndDisableCollider : MonoBehaviour
{
    public float fadeOutDuration;
    public float fadeInDuration;
    public float respawnDelay;
    private Renderer[] renderers;
    private Collider cubeCollider;
    /// <summary>
    /// Keys are the materials read from renderer.materials in Start; SetAlpha changes only
    /// materials found in this map.
    /// </summary>
    private Dictionary<Material, Color> originalColors;
    private bool isFading;

    void Start()
    {
        renderers = GetComponentsInChildren<Renderer>();
        cubeCollider = GetComponent<Collider>();
        originalColors = new Dictionary<Material, Color>();
        foreach (Renderer renderer in renderers)
        {
            foreach (Material mat in renderer.materials)
            {
                // A material shared by several renderers is stored once.
                if (!originalColors.ContainsKey(mat))
                {
                    originalColors[mat] = mat.color;
                }
            }
        }
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.CompareTag("Player") && !isFading)
        {
            // An entry while a fade runs is ignored, so fades never overlap.
            StartCoroutine(FadeAndRespawn());
        }
    }

    private IEnumerator FadeAndRespawn()
    {
        isFading = true;
        float currentTime = 0f;
        while (currentTime < fadeOutDuration)
        {
            currentTime += Time.deltaTime;
            // With fadeOutDuration 2, after 0.5 seconds alpha is 0.75.
            float alpha = Mathf.Lerp(1f, 0f, currentTime / fadeOutDuration);
            SetAlpha(alpha);
            yield return null;
        }
        // Sets full transparency even when the duration is zero and the loop never runs.
        SetAlpha(0f);
        // The collider stays on during the whole fade-out and goes off only once the object is
        // invisible.
        cubeCollider.enabled = false;
        yield return new WaitForSeconds(respawnDelay);
        currentTime = 0f;
        while (currentTime < fadeInDuration)
        {
            currentTime += Time.deltaTime;
            float alpha = Mathf.Lerp(0f, 1f, currentTime / fadeInDuration);
            SetAlpha(alpha);
            yield return null;
        }
        SetAlpha(1f);
        cubeCollider.enabled = true;
        // Cleared only after the collider is back on, so the next entry starts a fresh cycle.
        isFading = false;
    }

    private void SetAlpha(float alpha)
    {
        foreach (Renderer renderer in renderers)
        {
            foreach (Material mat in renderer.materials)
            {
                if (mat != null && originalColors.ContainsKey(mat))
                {
                    Color originalColor = originalColors[mat];
                    Color newColor = new Color(originalColor.r, originalColor.g, originalColor.b, alpha);
                    mat.color = newColor;
                }
            }
        }
    }
}
