/*
 * Holds references to an image and a text element, without behaviour.
 */
using UnityEngine;
using UnityEngine.UI;

public class FinalCheckMod : MonoBehaviour {
    public UnityEngine.UI.Image Pic;
    public UnityEngine.UI.Text Description;
}
