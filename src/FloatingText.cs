/*
 * Destroys itself after the length of the animator's first current clip on layer 0, and lets
 * callers set the text of its label.
 */
using UnityEngine;
using UnityEngine.UI;

public class FloatingText : MonoBehaviour
{

    public Animator animator;
    private Text damageText;

    void Start()
    {
        AnimatorClipInfo[] clipInfo = animator.GetCurrentAnimatorClipInfo(0);
        Destroy(gameObject, clipInfo[0].clip.length);

        damageText = animator.GetComponent<Text>();
    }

    void Update()
    {

    }

    public void SetText(string text)
    {
        damageText.text = text;
    }
}
