/*
 * Attaches a backfire particle effect under each of four named exhaust nodes of a car body when
 * constructed. It keeps each effect's ParticleSystem in the slot matching the emitter enum, and
 * DoBackfire starts every effect that was found at once.
 */
using UnityEngine;

public class BackfireController {

    private enum eBackfireEmitter
    {
        L1,
        L2,
        R1,
        R2,

        qty
    }
    /// <summary>
    /// One slot per enum value; qty is the count (4) and sizes the array, and c_arEmitterNames must
    /// list its names in the same order as the enum.
    /// </summary>
    ParticleSystem[] m_arBackfires = new ParticleSystem[(int)eBackfireEmitter.qty];
    static string[] c_arEmitterNames = new string[] {
        "exhaust_L_01",
        "exhaust_L_02",
        "exhaust_R_01",
        "exhaust_R_02"
    };

    //-----------------------------------------
    public BackfireController(GameObject carBody)
    {
        for (int i = 0; i < (int)eBackfireEmitter.qty; ++i)
        {
            GameObject emitterNode = GameUtil.FindChildByName(carBody, c_arEmitterNames[i]);

            // A car without a given exhaust node leaves that slot null, and DoBackfire skips null
            // slots.
            if (emitterNode)
            {  // attache particles
                GameObject particles = GameObject.Instantiate(Resources.Load("Prefabs/InGame/Particles/backfire01_shuriken")) as GameObject;
                particles.name = c_arEmitterNames[i] + "_emitter";
                particles.transform.parent = emitterNode.transform;
                particles.transform.position = emitterNode.transform.position;
                // Only the local yaw is forced to 180 degrees; the prefab's own x and z rotation
                // are kept.
                particles.transform.localEulerAngles = new Vector3(particles.transform.localEulerAngles.x, 180f, particles.transform.localEulerAngles.z);
                // now we need handle of particle system
                m_arBackfires[i] = particles.GetComponent<ParticleSystem>();
                // Stopped right after creation so the effect only shows when DoBackfire calls
                // Play.
                m_arBackfires[i].Stop();
            }
            else  // fallback
                m_arBackfires[i] = null;
        }
    }

    //-----------------------------------------
    public void DoBackfire()
    {
        for( int i = 0; i < (int)eBackfireEmitter.qty; ++ i )
            if (m_arBackfires[i] != null)
                m_arBackfires[i].Play();
    }
}
