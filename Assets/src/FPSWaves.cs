/*
 * Animates a mesh as waves. Every frame, each vertex's height becomes Perlin noise sampled from
 * its world x and z relative to _Origin and scaled by _WaveHeight, and the vertices are written
 * back to the mesh.
 */
using UnityEngine;

public class FPSWaves : MonoBehaviour {

    public Vector3[] _Vertices;//存储物体所有顶点的移动坐标
    public float _Time;//初始值为零
    public float _WaveHeight = 1.0f;//波高最大为1米
    public float _WaveFrequency = 1.0f;//波频随便定 越高越密
    public float _Speed = 1.0f;//波的移动速度也随便定
    public Vector2 _Origin = Vector2.zero;//波的起始点为坐标原点，即0点

	void Start () {
        _Vertices = gameObject.GetComponent<MeshFilter>().mesh.vertices;//获得物体的所有顶点的坐标
	}
	
	void Update () {
        _Time += Time.deltaTime*_Speed;
        for (int i = 0; i < _Vertices.Length; i++)//遍历所有顶点
        {
            Vector3 vertice = transform.TransformPoint(_Vertices[i]);
            _Vertices[i] = new Vector3(_Vertices[i].x, FindHeight(vertice.x, vertice.z), _Vertices[i].z);
        }
        gameObject.GetComponent<MeshFilter>().mesh.vertices = _Vertices;
	}

    private float FindHeight(float x, float y)
    {
        Vector2 position = new Vector2(x,y);
        float angleFromOrigin = Mathf.Atan2(_Origin.x - position.x, _Origin.y - position.y)*Mathf.Rad2Deg;//获得position到起始点的角度
        float distFromOrigin = Vector2.Distance(new Vector2(position.x, position.y), _Origin);//获得position到起始点的距离
        // Example: with frequency 1, a point 20 from the origin at 90 degrees gives distPow 2 and
        // anglePow 1. Time.time shifts the second noise coordinate, so the pattern moves.
        float distPow = _WaveFrequency * distFromOrigin / 10.0f;
        float anglePow = _WaveFrequency * angleFromOrigin * (distPow / 5.0f) / 36.0f;
        return Mathf.PerlinNoise(anglePow, distPow + Time.time) * _WaveHeight;
    }
}
