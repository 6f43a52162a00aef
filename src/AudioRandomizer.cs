using UnityEngine;

/// <summary>
/// Plays clips on this object's AudioSource at a random pitch, so repeated sounds vary.
/// </summary>
public class AudioRandomizer : MonoBehaviour
{
    [SerializeField] private float minPitch = 0.9f;
    [SerializeField] private float maxPitch = 1.1f;
    private AudioSource audioSource;

    void Awake()
    {
        audioSource = GetComponent<AudioSource>();
    }

    public void Play(AudioClip _clip)
    {
        audioSource.pitch = Random.Range(minPitch, maxPitch);
        audioSource.PlayOneShot(_clip);
    }
}
