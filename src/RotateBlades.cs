using UnityEngine;

public class RotateBlades : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        // Scaling by deltaTime gives 500 degrees per second, about 8.3 per frame at 60 fps.
        transform.Rotate(Vector3.up * Time.deltaTime * 500f);
    }
}
