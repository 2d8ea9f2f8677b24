/*
 * Carries an audio clip on a prefab; the clear event plays it as BGM when the cleared dialog has
 * one.
 */
using UnityEngine;

public class AudioClipHolder : MonoBehaviour
{
    public AudioClip audioClip;
}
