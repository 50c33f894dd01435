using UnityEngine;

public class hit_ground : MonoBehaviour
{
    public static bool box_on_ground;

    /// <summary>
    /// Sits on the cargo box: any collision means the box has touched the ground, which fails the
    /// level. PauseState clears the flag whenever a level starts.
    /// </summary>
    void OnCollisionEnter(Collision col)
    {
        box_on_ground = true;
        Debug.Log("Box on ground");
    }

}
