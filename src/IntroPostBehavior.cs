/*
 * Swaps the placeholder post object for the real one when ShowPost is called.
 */
using UnityEngine;

public class IntroPostBehavior : MonoBehaviour
{
    public GameObject FakePost;
    public GameObject RealPost;

    public void ShowPost()
    {
        FakePost.SetActive(false);
        RealPost.SetActive(true);
    }
}
