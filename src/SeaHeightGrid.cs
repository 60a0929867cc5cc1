using UnityEngine;

// Высота поверхности моря в точке: две волны, основная и косая
public class SeaHeightGrid : MonoBehaviour
{
    public static SeaHeightGrid singletone;

    public float WaveHeight = 0.03f;
    public float WaveLength = 4f;
    public float WaveSpeed = 1.5f;
    public float WaveAngle = 30f; // направление основной волны, в градусах
    public float CrossWave = 0.5f; // доля косой волны
    public float SmoothRadius = 0.25f;

    float height;
    float phase;

    void Awake()
    {
        singletone = this;
    }

    // волны идут за морем, которое задаёт погода: высота - за его масштабом по вертикали (в штиль 11), ход - за скоростью воды (в штиль 0.8)
    void Update()
    {
        height = WaveHeight * T_Core.MySelf.SingletonePC.transform.localScale.y / 11f;
        phase += Time.deltaTime * WaveSpeed * SeaWaterAnim.waterSpeed / 0.8f;
    }

    // сглаженная высота: среднее точки и четырёх соседей вокруг неё
    public float GetDepth_Smoots(float x, float z)
    {
        return (GetDepth_Point(x, z)
            + GetDepth_Point(x + SmoothRadius, z) + GetDepth_Point(x - SmoothRadius, z)
            + GetDepth_Point(x, z + SmoothRadius) + GetDepth_Point(x, z - SmoothRadius)) * 0.2f;
    }

    public float GetDepth_Point(float x, float z)
    {
        float k = H_math.PI2 / WaveLength;
        float a = WaveAngle * Mathf.Deg2Rad;
        float t = phase * k;
        float main = Mathf.Sin((x * Mathf.Sin(a) + z * Mathf.Cos(a)) * k - t);
        float cross = Mathf.Sin((x * Mathf.Cos(a) - z * Mathf.Sin(a)) * k * 1.7f - t * 1.3f);
        return height * (main + cross * CrossWave);
    }
}
