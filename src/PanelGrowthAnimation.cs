/*
 * Grows a UI panel from a fraction of its scale back to its saved scale each time it is enabled.
 * OnEnable saves the current scale, shrinks x and y to startScale percent, and starts PanelGrow,
 * which adds growthSpeed percent of the saved scale every frame. OnDisable puts the saved scale
 * back.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PanelGrowthAnimation : MonoBehaviour
{
    RectTransform rectTransform;
    Vector3 localScaleBackup;

    [Range(0, 100)]
    public float startScale;
    Vector3 startSize;

    public float growthSpeed;
    float scaleThreshold = -0.08f;

    void OnEnable()
    {
        rectTransform = GetComponent<RectTransform>();
        localScaleBackup = rectTransform.localScale;
        // For example, a scale of 1 with startScale 50 starts the panel at 0.5. The z part keeps
        // its saved scale.
        startSize.x = localScaleBackup.x * startScale / 100;
        startSize.y = localScaleBackup.y * startScale / 100;
        startSize.z = localScaleBackup.z;

        rectTransform.localScale = startSize;

        StopAllCoroutines();
        StartCoroutine("PanelGrow");
    }

    IEnumerator PanelGrow()
    {
        bool isDoneGrowing = false;
        while (!isDoneGrowing)
        {
            // Stops once x is within 0.08 of the saved x. For example, saved 1, start 0.5 and
            // growthSpeed 10 step through 0.6, 0.7, 0.8 and 0.9, then reach about 1.0 and stop.
            // With growthSpeed 0, the loop keeps running until the panel is disabled.
            if (rectTransform.localScale.x - localScaleBackup.x > scaleThreshold)
            {
                isDoneGrowing = true;
                continue;
            }
            Vector3 newSize = rectTransform.localScale;
            newSize.x += localScaleBackup.x * growthSpeed / 100;
            newSize.y += localScaleBackup.y * growthSpeed / 100;
            rectTransform.localScale = newSize;

            yield return null;
        }
    }

    void OnDisable()
    {
        // Restoring the scale here means the next OnEnable saves the full size instead of a shrunk
        // one.
        rectTransform.localScale = localScaleBackup;
        StopAllCoroutines();
    }
}
