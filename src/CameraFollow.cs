using UnityEngine;
using DG.Tweening;

/// <summary>
/// 게임 카메라. 대상(플레이어)을 세로로만 따라감.
/// </summary>
public class CameraFollow : MonoBehaviour
{
    public static CameraFollow Instance;

    public Transform targetTrans;

    public bool isPause;

    // 흔들림이 적용되는 자식 (GameManager 의 cameraModelTrans)
    [SerializeField]
    private Transform modelTrans;

    [SerializeField]
    private float followSpeed = 8f;

    // 플레이어가 서 있는 땅의 높이
    private const float groundY = -2.9f;

    // 플레이어가 땅에 있을 때의 카메라 높이
    private float baseY;

    private void Awake()
    {
        Instance = this;
        baseY = transform.position.y;
    }

    private void Start()
    {
        if (targetTrans == null && PlayerController.Instance != null)
        {
            targetTrans = PlayerController.Instance.transform;
        }
    }

    private float TargetY()
    {
        return baseY + Mathf.Max(0f, targetTrans.position.y - groundY);
    }

    private void LateUpdate()
    {
        if (isPause) return;
        if (targetTrans == null) return;

        Vector3 pos = transform.position;
        pos.y = Mathf.Lerp(pos.y, TargetY(), Mathf.Clamp01(followSpeed * Time.deltaTime));
        transform.position = pos;
    }

    /// <summary>
    /// 흔들림, 회전, 이동 트윈을 없애고 대상 위치로 바로 맞춤
    /// </summary>
    public void CameraIdentity()
    {
        transform.DOKill();
        transform.rotation = Quaternion.identity;

        if (modelTrans != null)
        {
            modelTrans.DOKill();
            modelTrans.localPosition = Vector3.zero;
            modelTrans.localRotation = Quaternion.identity;
        }

        if (targetTrans != null)
        {
            Vector3 pos = transform.position;
            pos.y = TargetY();
            transform.position = pos;
        }
    }
}
