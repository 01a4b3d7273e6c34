using UnityEngine;

public class RandomMount : MonoBehaviour {
	public GameObject mount0;
	public int numMount;
	public float xMin = 20f;
	public float xMax = 220f;
	public float yMin = 5f;
	public float yMax = -7f;
	public float minDis = 20f;
	
	// kiểm tra sự trùng vị trí 
	private bool Fit(Vector3 enemy, Vector3[] Plat0)
	{
		// Unfilled slots are zero vectors, so spots within minDis of the origin are also rejected.
		foreach (Vector3 obj in Plat0)
		{
			float dist = Vector3.Distance(enemy, obj);
			if (dist <= minDis) return false;
		}
		return true;
	}
	
	/*=====================sử dụng mảng Vector3 vì mang chưa Vector2================*/
	void Start ()
	{
		Vector3[] Plat0 = new Vector3[numMount];
		
		for (int i = 0; i < numMount; i++)
		{
			float xPos = Random.Range(xMin, xMax);
			float yPos = Random.Range(yMin, yMax);
			Vector3 enemyPos = new Vector3(xPos, yPos, 0);
			// xét mỗi đối tượng vị trí khác nhau
			if (Fit(enemyPos, Plat0))
			{
				// tao bao nhiêu cwus mảng bấy đó :v từ đối tượng Plat0[0] 
				GameObject misObj = Instantiate(mount0, enemyPos, Quaternion.identity) as GameObject;
				// Đặt là thành phần con của nền là 
				misObj.transform.parent = transform;
				
				Plat0[i] = enemyPos;
			}
		}
	}
}
