using UnityEngine;

public class Trum_managment_new : MonoBehaviour
{
    public static Trum_managment_new singletone;

    public GameObject Storage;
    public GameObject[] Trum_Categories;
    public GameObject[] Market_Categories;
    public GameObject[] Storage_Categories;

    void Awake()
    {
        singletone = this;
    }
}
