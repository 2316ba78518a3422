/*
 * Plays a slideshow of child animators. At Start every slide is hidden except the first, and each
 * frame the next slide is shown once the current slide's first clip has run its full length.
 * Reaching the last slide or any mouse click switches to manual mode, which shows the controls
 * that call SlideForward and SlideBackward.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

[Serializable]
public class VideoHelper : MonoBehaviour
{
    public GameObject manualControl;
    private List<Animator> animators;
    private float timeFromStart;
    private int currentSlide;
    private bool isManual;
    public virtual void Start()
    {
        this.animators = this.GetComponentsInChildren<Animator>().ToList();
        foreach (Animator animator in this.animators)
        {
            animator.gameObject.SetActive(false);
        }
        // Slides are revealed one on top of another: earlier slides stay active, and SlideBackward
        // hides only the current one.
        this.animators[0].gameObject.SetActive(true);
        this.manualControl.SetActive(false);
    }

    public virtual void Update()
    {
        if (!this.isManual && this.animators[this.currentSlide].GetCurrentAnimationClipState(0).Length > 0 && this.timeFromStart > this.animators[this.currentSlide].GetCurrentAnimationClipState(0)[0].clip.length)
        {
            this.currentSlide++;
            this.animators[this.currentSlide].gameObject.SetActive(true);
            this.timeFromStart = 0;
        }
        if (!this.isManual)
        {
            this.timeFromStart += Time.deltaTime;
        }
        // Once manual, automatic advancing and the timer stop for good.
        if (!this.isManual && (this.currentSlide == this.animators.Count - 1 || Input.GetMouseButtonDown(0)))
        {
            this.isManual = true;
            this.manualControl.SetActive(true);
        }
    }

    public virtual void SlideForward()
    {
        if (this.currentSlide < this.animators.Count - 1)
        {
            this.currentSlide++;
            this.animators[this.currentSlide].gameObject.SetActive(true);
        }
    }

    public virtual void SlideBackward()
    {
        if (this.currentSlide > 0)
        {
            this.animators[this.currentSlide].gameObject.SetActive(false);
            this.currentSlide--;
        }
    }
}
