/*
 * On Awake, destroys any object named SUNLIGHT, spawns the lamp prefab under that name, then
 * removes this component.
 */
using UnityEngine;

public class LampChanger : MonoBehaviour
{
    string myLightName = "SUNLIGHT";
    public GameObject lamp;
    void Awake()
    {
        var lamppu = GameObject.Find(myLightName);
        if (lamppu != null) Destroy(lamppu.gameObject);
        var light= Instantiate(lamp);
        light.name = myLightName; 
        Destroy(this);
    }
}
