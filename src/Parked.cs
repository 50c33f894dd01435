using UnityEngine;
using UnityEngine.UI;

public class Parked : MonoBehaviour
{
    public static bool parked_spot_hit;
    public AudioClip parked;

    // Use this for initialization
    void Start()
    {
        parked_spot_hit = false;
           
    }

    // Update is called once per frame
    void Update()
    {
    }

    /// <summary>
    /// Any collision sets the static flag; Start clears it again whenever a scene with this spot
    /// loads.
    /// </summary>
    void OnCollisionEnter(Collision col)
    {
        parked_spot_hit=true;
        Debug.Log("Parked");
        GetComponent<AudioSource>().Pause();
        GetComponent<AudioSource>().PlayOneShot(parked, 1F);
    }

}
