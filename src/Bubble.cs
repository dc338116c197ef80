using UnityEngine;

/// <summary>
/// A bubble that rises at its speed while flying.
/// </summary>
public class Bubble : MonoBehaviour
{
    public float speed = 1;
    bool flying = true;

    void Update()
    {
        if (flying)
        {
            transform.position += new Vector3(0, speed * Time.deltaTime, 0);
        }
    }

    public void StopFlying()
    {
        flying = false;
    }
}
