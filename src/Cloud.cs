/*
 * Scrolls background clouds left forever, each at its own speed, and wraps them back to the right.
 */
using UnityEngine;

public class Cloud : MonoBehaviour
{
    public CloudInfo[] clouds;

    private void Update()
    {
        for (int i = 0; i < clouds.Length; i++)
        {
            clouds[i].myTrans.position += clouds[i].moveSpeed * Time.deltaTime * Vector3.left;

            // Past x = -8 a cloud jumps 16 units right, so -8.1 becomes 7.9 and the loop stays 16
            // units wide.
            if (clouds[i].myTrans.position.x < -8)
            {
                clouds[i].myTrans.position += new Vector3(16, 0,0);
            }
        }
    }
}

[System.Serializable]
public class CloudInfo
{
    public float moveSpeed;
    public Transform myTrans;
}
