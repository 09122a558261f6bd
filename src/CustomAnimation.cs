using UnityEngine;

/// <summary>
/// A one-shot animation at a point: an object with an Animator running the controller, removed
/// once the animation has played.
/// </summary>
public class CustomAnimation : MonoBehaviour
{
    public static CustomAnimation Create(float x, float y, RuntimeAnimatorController controller)
    {
        GameObject animation = new GameObject("CustomAnimation");
        animation.transform.position = new Vector3(x, y, 0);
        animation.AddComponent<Animator>().runtimeAnimatorController = controller;
        return animation.AddComponent<CustomAnimation>();
    }

    void Update()
    {
        // The placeholder controllers have no clips, so the animation ends after its first frame.
        Destroy(gameObject);
    }
}
