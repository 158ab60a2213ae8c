using UnityEngine;

public class beam_control_overdrive : MonoBehaviour
{
    BeamOverdrive beam;
    public float raycastLength;
    public  ParticleSystem sparkles;
    // Start is called before the first frame update
    void Start()
    {
        beam = transform.parent.gameObject.GetComponent<BeamOverdrive>();
        sparkles = GetComponentInChildren<ParticleSystem>();
    }

    // Update is called once per frame
    void Update()
    {
        // BeamOverdrive sets 30 every physics step, so the 0 fallback only matters before its
        // first FixedUpdate. Needs a BeamOverdrive on the parent.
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
