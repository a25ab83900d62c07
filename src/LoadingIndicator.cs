/*
 * Creates two looping loading shapes 500 units apart under this object and destroys them with it,
 * since they are plain objects and not components.
 */
using UnityEngine;

public class LoadingIndicator : MonoBehaviour
{
    private LoadingShape m_shape1;
    private LoadingShape m_shape2;

    private void Awake()
    {
        m_shape1 = new LoadingShape(transform, new Vector2(-250, 0));
        m_shape2 = new LoadingShape(transform, new Vector2(250, 0));
    }

    private void OnDestroy()
    {
        m_shape1.Destroy();
        m_shape2.Destroy();
    }
}
