/*
 * Turns a left click on this object's collider into a cell index on a grid of lignes by colonnes
 * square blocks of side blocksize. It then sends that index to the parent as SwitchColor. Start
 * must run before any click so the clamp limits exist.
 */
using UnityEngine;

[System.Serializable]
public class GridEditor : MonoBehaviour
{
    public Vector3 origin = Vector3.zero;
    public int lignes = 9;
    public int colonnes = 9;
    public float blocksize = 0.5f;
    public float mouseThresold = 11f;
    private Vector3 mouseoldpos = Vector3.zero;
    private float maxZ;
    private float maxX;
    private int currentindex;
    private bool outOfGrid = true;
    /// <summary>
    /// The index runs down z within a column: blocksize 0.5 and colonnes 9 with a hit at x 1.2, z
    /// 0.7 give 2 and 1, so 1 + 2 * 9 = 19.
    /// </summary>
    public void FindIndex (float x, float z)
    {
        outOfGrid = false;
        float _x = Mathf.Clamp(x, 0, maxX);
        if (_x != x)
            outOfGrid = true;
        int _xpos = Mathf.FloorToInt(_x / blocksize);
        float _z = Mathf.Clamp(z, 0, maxZ);
        if (_z != z)
            outOfGrid = true;
        int _zpos = Mathf.FloorToInt(_z / blocksize);
        currentindex = _zpos + _xpos * colonnes;
    }
    // Use this for initialization
    public virtual void Start ()
    {
        // Taking 0.001 off keeps a hit on the far edge in the last cell: with 9 blocks of 0.5, x
        // 4.5 becomes 4.499 and floors to 8, not 9.
        maxX = lignes * blocksize - 0.001f;
        maxZ = colonnes * blocksize - 0.001f;
    }
    // Update is called once per frame
    public virtual void Update ()
    {
        if (Input.GetMouseButtonDown(0)) {
            RaycastHit hit;
            hit = new RaycastHit();
            Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
            // Only a hit on this very transform counts, so clicks on other colliders are ignored.
            if (Physics.Raycast(ray, out hit) && hit.transform == transform) {
                FindIndex(hit.point.x, hit.point.z);
                if (!outOfGrid)
                    transform.parent.SendMessage("SwitchColor", currentindex);
            }
        }
    }
}
