using UnityEngine;
using System.Collections;
using System.Collections.Generic;


public class AchievementPopup : MonoBehaviour 
{
    public bool isShowing = false;

    public UILabel titleLabel;
    public UILabel descriptionLabel;

    Animator animator;

    Queue<AchievementProxy> queue = new Queue<AchievementProxy>();
    
    void Awake()
    {

    }
    
    // Use this for initialization
    void Start ()
    {
        animator = GetComponent<Animator>();
    }
    
    // Update is called once per frame
    void Update ()
    {
        // if we have queue, and are not showing, show once
        if (queue.Count > 0 && !isShowing)
        {
            isShowing = true;
            animator.SetBool("isShowing", true);

            // get achievement from queue (default is first in queue, is oldest)
            AchievementProxy achievement = queue.Dequeue();

            // update graphics
            titleLabel.text = achievement.title;
            descriptionLabel.text = achievement.desc_PostEarned;
        }
    }

    public void ShowAchievement(AchievementProxy achievement)
    {
        // Only queues; the pop-up itself is shown from Update.
        queue.Enqueue(achievement);
    }

    public void OnShowCompleted()
    {
        isShowing = false;
        animator.SetBool("isShowing", false);
    }
}
