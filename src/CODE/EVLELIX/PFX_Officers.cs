/*
 * Rewrites the particle lifetimes of this object's particle system each frame. The first PercentHP
 * share of particles gets camera-relative values from the seven shared angle slots, and the rest
 * get 2.
 */
using UnityEngine;

public class PFX_Officers : MonoBehaviour
{
    ParticleSystem MyPFX;
    ParticleSystem MyPFX_shoot;
    int Rotation = 9;
    static Color ShootColor = new Color(0.83f, 0.89f, 1f);
    public static int[] angle = new int[7];
    public float PercentHP = 1;
    int[] angleOut = new int[7];

    void Start()
    {
        MyPFX = GetComponent<ParticleSystem>();
    }

    void LateUpdate()
    {
        ParticleSystem.Particle[] particles = new ParticleSystem.Particle[MyPFX.particleCount + 1];

        // Camera yaw in tenths: yaw 90 gives 27. With Rotation 9 and angle 0, the slot becomes
        // (27+9+0)%36+5 = 5, so outputs always span 5 to 40.
        int cameraAngle = (int)(36 - Auto_camera.singletone.MainCamera.transform.rotation.eulerAngles.y / 10);

        for (int i = 0; i < 7; i++)
        {
            angleOut[i] = ((cameraAngle + Rotation + angle[i]) % 36);
            if (angleOut[i] < 0)
                angleOut[i] += 36;
            angleOut[i] += 5;
        }

        int i2 = 0;
        int particleCount = MyPFX.GetParticles(particles);
       
        // Particles cycle through the seven slots by index. With PercentHP 0.5 and 10 particles,
        // indices 0 to 4 take slot values and 5 to 9 take 2.
        for (; i2 < particleCount * PercentHP; i2++)
        {
            particles[i2].lifetime = angleOut[i2 % 7];
        }
        for (; i2 >= particleCount * PercentHP && i2 < particleCount; i2++)
        {
            particles[i2].lifetime = 2;
        }
        MyPFX.SetParticles(particles, particleCount);
    }
}
