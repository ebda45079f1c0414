/*
 * Absorbs pigments that reach a storage collider. Each pigment fades out over 0.4 seconds and is
 * then destroyed. A UI panel whose object name is the pigment's colour as "#RRGGBB" takes that
 * colour, if such a panel exists.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class StorageAgent : MonoBehaviour
{
    /// <summary>
    /// Reacts to incoming objects, fades them out and colors the matching panel.
    /// </summary>
    /// <param name="collider"></param>
    private void OnTriggerEnter2D(Collider2D collider)
    {
        Color color = collider.transform.parent.GetComponentInChildren<SpriteRenderer>().color;
        // ToHtmlStringRGB drops alpha, so pure red becomes "#FF0000".
        string hexColor = "#" + ColorUtility.ToHtmlStringRGB(color);
        StartCoroutine(FadeOutAndDestroyObject(0.4f, collider.transform.parent.gameObject, color));
        GameObject panel = GameObject.Find(hexColor);
        if (panel != null)
        {
            panel.transform.GetComponent<Image>().color = color;

        }
    }

    IEnumerator FadeOutAndDestroyObject(float time, GameObject element, Color startingColor)
    {
        float passedTime = 0.0f;

        Color finalColor = new Color(startingColor.r, startingColor.g, startingColor.b, 0.0f);

        while (passedTime < time)
        {
            if (element != null)
            {
                element.transform.GetComponentInChildren<SpriteRenderer>().color = Color.Lerp(startingColor, finalColor, passedTime / time);
                passedTime += Time.deltaTime;
                
                // Waiting one frame per step spreads the fade over about 0.4 seconds of frames.
                yield return null;
            }
            else
            {
                break;
            }
        }

        Destroy(element);
    }
}
