using UnityEngine;

/// <summary>
/// Holds an Inspector-assigned outline material; its Unity callbacks do nothing.
/// </summary>
public class Test : MonoBehaviour
{
    public Material OutLineMaterial;

    void Awake()
    {
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    private void Start()
    {
    }
}
