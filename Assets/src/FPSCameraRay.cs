using UnityEngine;
using DG.Tweening;

//射线发射类
public class FPSCameraRay : MonoBehaviour
{
    private const int m_attack_distance = 300;
    public GameObject m_cross = null;
    public GameState m_changeType = GameState.NORMAL;
    public LayerMask m_rayMask;
    public Transform target;
    private RaycastHit hitInfo;
    void Awake()
    {
	
    }
    private void Start()
    {
		
    }
    private void Update()
    {
        //相机上发射一条射线到屏幕的中心处
        Vector3 fwd = transform.TransformDirection(Vector3.forward) * m_attack_distance;
		
        Debug.DrawRay(transform.position, fwd, Color.green);
    }
	
    private bool IsInWar()
    {
        // Always false, so nothing here counts as being in a fight.
        return false;
    }
	
    private bool CursorEnable
    {
        set
        {
            // m_cross must be assigned before this setter is used.
            m_cross.SetActive(value);
        }
    }
}
