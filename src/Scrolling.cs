/*
 * Moves an object at a constant velocity, can drag the main camera along, and can recycle its
 * rendered children into an endless background. Children are sorted by x once at Start. When the
 * leftmost child has fully passed the view's left edge, it is placed one gap after the rightmost
 * child and moved to the end of the list, with an optional random offset for parallax.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

[Serializable]
public class Scrolling : MonoBehaviour
{
    public Vector2 speed = new Vector2(5, 5);
    public Vector2 direction = new Vector2(-1, 0);
    public bool isLinkedToCamera;
    public bool isLooping;
    public bool hasParallax;
    private List<Transform> backgroundParts;
    public virtual void Start()
    {
        if (this.isLooping)
        {
            this.backgroundParts = new List<Transform>();
            for (int i = 0; i < this.transform.childCount; i++)
            {
                Transform child = this.transform.GetChild(i);
                // Only children with a renderer join the loop, because placement depends on
                // renderer bounds.
                if (child.renderer != null)
                {
                    this.backgroundParts.Add(child);
                }
            }
            this.backgroundParts = this.backgroundParts.OrderBy((part) => part.position.x).ToList();
        }
    }

    public virtual void Update()
    {
        Vector3 movement = new Vector3(this.speed.x * this.direction.x, this.speed.y * this.direction.y, 0);
        movement *= Time.deltaTime;
        this.transform.Translate(movement);
        if (this.isLinkedToCamera)
        {
            Camera.main.transform.Translate(movement);
        }
        if (this.isLooping && this.backgroundParts.Count >= 2)
        {
            Transform firstChild = this.backgroundParts.FirstOrDefault();
            Transform secondChild = this.backgroundParts[1];
            Transform lastChild = this.backgroundParts.LastOrDefault();
            float randomParallaxPosX = 0;
            float yPosRange = 0;
            if (firstChild != null)
            {
                // The gap between the first two parts' centres is reused as the spacing for the
                // recycled part.
                float deltaX = secondChild.position.x - firstChild.position.x;
                if (this.hasParallax)
                {
                    // The x shift is random within half the empty space between the two parts'
                    // edges; for example, centres 10 apart with extents of 3 each leave 4 free,
                    // giving a shift from -2 to 2.
                    randomParallaxPosX = UnityEngine.Random.Range(-0.5f * (deltaX - firstChild.renderer.bounds.extents.x - secondChild.renderer.bounds.extents.x), 0.5f * (deltaX - firstChild.renderer.bounds.extents.x - secondChild.renderer.bounds.extents.x));
                    // Adding this offset to the current y places the part at a random height
                    // between the view's bottom and top at depth 0.5.
                    yPosRange = UnityEngine.Random.Range(Camera.main.ViewportToWorldPoint(new Vector3(0, 0, 0.5f)).y - firstChild.position.y, Camera.main.ViewportToWorldPoint(new Vector3(1f, 1f, 0.5f)).y - firstChild.position.y);
                }
                float cameraHeight = Camera.main.orthographicSize * 2f;
                // The view width comes from the orthographic height and the screen aspect ratio; a
                // part is recycled only when it is fully left of the view and not visible to the
                // camera.
                float cameraWidth = cameraHeight * Screen.width / Screen.height;
                if (firstChild.renderer.bounds.max.x < Camera.main.transform.position.x - cameraWidth / 2 && !RendererHelpers.IsVisibleFrom(firstChild.renderer, Camera.main))
                {
                    firstChild.position = new Vector3(lastChild.position.x + deltaX + randomParallaxPosX, firstChild.position.y + yPosRange, firstChild.position.z);
                    this.backgroundParts.Remove(firstChild);
                    this.backgroundParts.Add(firstChild);
                }
            }
        }
    }
}
