using UnityEngine;



#pragma warning disable CS0169
/// <summary>
/// Health settings are public so each car can set them in the Inspector. Health starts at 100.
/// </summary>
public class PlayerHealth : MonoBehaviour
{
    public SpriteRenderer healthBar;
    public float health = 100;
    public float hurtForce = 10;
    public float damageAmount = 10;

    private Vector3 healthScale;

    // Use this for initialization
    void Awake()
    {
        
    }

    // Use this for initialization
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }


    void onCollisionEnter(Collision col)
    {
       
    }
}
