using UnityEngine;

public class beam_control : MonoBehaviour
{
    Beam beam;
    public float raycastLength;
    public  ParticleSystem sparkles;
    // Start is called before the first frame update
    void Start()
    {
        beam = transform.parent.gameObject.GetComponent<Beam>();
        sparkles = GetComponentInChildren<ParticleSystem>();
    }

    // Update is called once per frame
    void Update()
    {
        // Beam.raycastLength is 0 on a miss, so the sparkles fall back to 30, the cast range.
        // Needs a Beam on the parent.
        raycastLength = beam.raycastLength;
         if (raycastLength == 0)
        {
            var shape = sparkles.shape;
            shape.length = 30;
        }
        else
        {
            var shape = sparkles.shape;
            shape.length = raycastLength;
        }
    }
}
