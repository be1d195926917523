/*
 * Snaps a ScrollRect's content so that the partition nearest a center marker lines up with it, and
 * stores that choice as the selected episode or vehicle. Start places the content at the saved
 * selection and enables only that partition's button. During a drag, Update recomputes each
 * partition's distance to the center, and in looping mode it wraps far partitions around. After
 * release, Update lerps the content toward the nearest partition until a step no longer moves it.
 * startDrag and EndDrag must be wired to the ScrollRect's drag events, because only they switch
 * dragging on and off and re-arm snapping.
 */
using UnityEngine;
using UnityEngine.UI;

public class SwipeScrollSnapMenu : MonoBehaviour {

    /// <summary>
    /// Container whose anchored position on the active axis is driven by the snap lerp.
    /// </summary>
    public RectTransform content;
    /// <summary>
    /// Marker whose world position is the snap point that every partition distance is measured
    /// against.
    /// </summary>
    public RectTransform center;
    /// <summary>
    /// Chooses whether the selection is read from and written to the episode index or the vehicle
    /// index.
    /// </summary>
    public bool listOfEpisodes;
    /// <summary>
    /// Needs at least two entries, because the spacing is taken from the first two, and the spacing
    /// is assumed equal throughout.
    /// </summary>
    public RectTransform[] partitions;
 
    /// <summary>
    /// Absolute distance from each partition to the center on the active axis, indexed like
    /// partitions; the smallest entry picks the snap target.
    /// </summary>
    float[] distance;
 
    /// <summary>
    /// Signed center-minus-partition offsets, used only in looping mode to decide which way a
    /// partition wraps.
    /// </summary>
    float[] distReposition;
 
    private bool dragging = false;

    /// <summary>
    /// Only vertical gets an initializer here, but OnValidate and Start overwrite both from the
    /// ScrollRect.
    /// </summary>
    private bool horizontal, vertical = false;
 
    public bool looping = true;
    /// <summary>
    /// Set by startDrag and cleared once a lerp step stops changing the position, so snapping runs
    /// only after a drag.
    /// </summary>
    private bool canLerp = false;
    /// <summary>
    /// Content position after the previous lerp step; when a new step equals it, the lerp has
    /// converged on either axis.
    /// </summary>
    private Vector2 oldPosition = new Vector2(0, 0);
    /// <summary>
    /// Spacing between neighbouring partitions in anchored units, truncated to an int.
    /// </summary>
    private int partitionDistance;
    /// <summary>
    /// Index of the nearest partition. Start seeds it as the stored selection plus one, and EndDrag
    /// writes it back minus one.
    /// </summary>
    private int minPartitionNum;
    /// <summary>
    /// Lerp speed factor for snapping; with a 0.016 s frame, each step covers 16 % of the remaining
    /// gap.
    /// </summary>
    private float defaultSpeed = 10;
    /// <summary>
    /// Partition count; multiplied by partitionDistance it gives the wrap distance in looping mode.
    /// </summary>
    private int partitionLenght;

    /// <summary>
    /// Runs in the editor on inspector changes and warns when both scroll axes are enabled, because
    /// both axis routines would then act at once.
    /// </summary>
    void OnValidate()
    {
        horizontal = this.GetComponent<ScrollRect>().horizontal;
        vertical = this.GetComponent<ScrollRect>().vertical;
        if (horizontal == true && vertical == true)
        {
            print("WARNING! " + this.gameObject.name + ": Use only horizontal OR vertical");
        }
    }

    void Start ()
    {
        // Checks for scrollrect components
        horizontal = this.GetComponent<ScrollRect>().horizontal;
        vertical = this.GetComponent<ScrollRect>().vertical;
 
        // Cache the array of partition size
        partitionLenght = partitions.Length;
 
        // Cache array with the size of partition size
        distance = new float[partitionLenght];
        distReposition = new float[partitionLenght];
 
        // Calculate partition distance count
        if (horizontal == true)
        {
            // For example, anchored x values of 0 and 300 give a spacing of 300.
            partitionDistance = (int)Mathf.Abs(partitions[1].GetComponent<RectTransform>().anchoredPosition.x - partitions[0].GetComponent<RectTransform>().anchoredPosition.x) ;
        }
        if (vertical == true)
        {
            partitionDistance = (int)Mathf.Abs(partitions[1].GetComponent<RectTransform>().anchoredPosition.y - partitions[0].GetComponent<RectTransform>().anchoredPosition.y);
        }

        if (listOfEpisodes)
        {
            // A stored selection of 0 maps to partition index 1.
            minPartitionNum = GameManager.SelectedEpisodeIndex + 1;
        }
        else
        {
            minPartitionNum = GameManager.SelectedVehicleIndex + 1;

        }


        // A single high-speed step: Mathf.Lerp clamps its factor to 1, so when the unscaled frame
        // time is at least 0.01 s the content lands directly on the target.
        LerpToPartition( minPartitionNum * partitionDistance, 100);

        // Fills distance before the first Update; buttonComponentController then enables only the
        // selected partition's button.
        scrolling();
        buttonComponentController();
    }

    void Update ()
    {
        // Executing scroll
        if (dragging)
        {
            scrolling();
        }

        // Store the min distance to get a partition
        float minDistance = Mathf.Min(distance);
 
        // Get the min partition
        for (int i = 0; i < partitions.Length; i++)
        {
            // Compares exact floats against the minimum, so on a tie the later index wins.
            if (minDistance == distance[i])
            {
                minPartitionNum = i;
            }
        }
 
        // If not dragging, go to partition
        if (!dragging && canLerp == true)
        {
            // Looping mode targets the negated anchored position of the nearest partition, because
            // wrapping moves partitions off the regular grid. Non-looping mode targets index times
            // spacing, as Start does, so index 2 with spacing 300 gives 600.
            if (looping == true)
            {
                // Lerping to partition event loop
                if (horizontal == true)
                {
                    LerpToPartition(-partitions[minPartitionNum].GetComponent<RectTransform>().anchoredPosition.x , defaultSpeed);
                }
                if (vertical == true)
                {
                    LerpToPartition(-partitions[minPartitionNum].GetComponent<RectTransform>().anchoredPosition.y, defaultSpeed);
                }
            }
            else
            {
                LerpToPartition( minPartitionNum * partitionDistance, defaultSpeed);
            }
        }
    }

    /// <summary>
    /// Moves content a fraction of the way toward position on the active axis each call, so
    /// repeated calls from Update give an ease-out; snapping stops once a step reproduces the
    /// previous position exactly.
    /// </summary>
    void LerpToPartition(float position, float speed)
    {
        // Horizontal routine
        if (horizontal == true)
        {

            // Example: at x 0 with target -600, speed 10 and a 0.016 s frame, the new x is -96.
            float newX = Mathf.Lerp(content.anchoredPosition.x, position, Time.unscaledDeltaTime * speed);

            Vector2 newPosition = new Vector2(newX, content.anchoredPosition.y);

            content.anchoredPosition = newPosition;
            if (oldPosition == newPosition)
            {
                canLerp = false;
            }
            else
            {
                oldPosition = newPosition;
            }
        }
 
        // Vertical routine
        if (vertical == true)
        {
 
            // Next anchor position
            float newY = Mathf.Lerp(content.anchoredPosition.y, position, Time.unscaledDeltaTime * speed);
 
            // New anchor position
            Vector2 newPosition = new Vector2(content.anchoredPosition.x, newY);
            content.anchoredPosition = newPosition;
            if (oldPosition == newPosition)
            {
                canLerp = false;
            }
            else
            {
                oldPosition = newPosition;
            }

        }

    }

    /// <summary>
    /// Refreshes distance for every partition. In looping mode, any partition whose world offset
    /// from the center passes the threshold is shifted one full cycle (count times spacing) to the
    /// opposite side; for example, 5 partitions 300 apart shift by 1500.
    /// </summary>
    void scrolling()
    {
        for (int i = 0; i < partitions.Length; i++)
        {
 
            if (horizontal == true)
            {
                if (looping == true)
                {
                    // Checks distance between the partitions and center
                    distReposition[i] = center.GetComponent<RectTransform>().position.x - partitions[i].GetComponent<RectTransform>().position.x;
                    distance[i] = Mathf.Abs(distReposition[i]);
 
                    float newPosX = partitions[i].GetComponent<RectTransform>().anchoredPosition.x;
                    float newPosY = partitions[i].GetComponent<RectTransform>().anchoredPosition.y;
 
                    // Reposition partitions when at the start
                    if (distReposition[i] > 16)
                    {
                        Vector2 newAnchoredPosition = new Vector2(newPosX + partitionLenght * partitionDistance, newPosY);
                        partitions[i].GetComponent<RectTransform>().anchoredPosition = newAnchoredPosition;
                    }
 
                    if (distReposition[i] < -16)
                    {
                        Vector2 newAnchoredPosition = new Vector2(newPosX - partitionLenght * partitionDistance, newPosY);
                        partitions[i].GetComponent<RectTransform>().anchoredPosition = newAnchoredPosition;
                    }
                }
                // If not lopping
                else
                {
                    // In non-looping mode this only measures; partitions never move.
                    distance[i] = Mathf.Abs(center.transform.position.x - partitions[i].transform.position.x);
                }
            }
            if (vertical == true)
            {
                if (looping == true)
                {
                    // Checks distance between the partitions and center
                    distReposition[i] = center.GetComponent<RectTransform>().position.y - partitions[i].GetComponent<RectTransform>().position.y;
                    distance[i] = Mathf.Abs(distReposition[i]);
 
                    float newPosX = partitions[i].GetComponent<RectTransform>().anchoredPosition.x;
                    float newPosY = partitions[i].GetComponent<RectTransform>().anchoredPosition.y;
 
                    // Reposition partitions when at the start
                    if (distReposition[i] > 6)
                    {
                        Vector2 newAnchoredPosition = new Vector2(newPosX, newPosY + partitionLenght * partitionDistance);
                        partitions[i].GetComponent<RectTransform>().anchoredPosition = newAnchoredPosition;
                    }
 
                    if (distReposition[i] < -6)
                    {
                        Vector2 newAnchoredPosition = new Vector2(newPosX, newPosY - partitionLenght * partitionDistance);
                        partitions[i].GetComponent<RectTransform>().anchoredPosition = newAnchoredPosition;
                    }
                }
                // If not lopping
                else
                {
                    distance[i] = Mathf.Abs(center.transform.position.y - partitions[i].transform.position.y);
                }
            }
        }
    }
 
    /// <summary>
    /// Called at drag start; it re-arms snapping for after release and sets the CloseExtraPanels
    /// flag on the nearest parent Animator.
    /// </summary>
    public void startDrag()
    {
        dragging = true;
        canLerp = true;
        this.transform.GetComponentInParent<Animator>().SetBool("CloseExtraPanels", true);
    }
 
    /// <summary>
    /// Called at drag end. It stores the nearest partition from the last Update before the snap
    /// lerp finishes, then re-evaluates the play button.
    /// </summary>
    public void EndDrag()
    {
        dragging = false;
        buttonComponentController();
        this.transform.GetComponentInParent<Animator>().SetBool("CloseExtraPanels", false);
        if (listOfEpisodes)
        {
            // Inverse of the plus-one offset applied in Start, so partition index 3 is stored as
            // 2.
            GameManager.SelectedEpisodeIndex = minPartitionNum - 1;
        }
        else
        {
            GameManager.SelectedVehicleIndex = minPartitionNum - 1;
        }
        UIManagerGame.instance.PlayButtonEnabler();
    }

    /// <summary>
    /// GetComponentInParent also checks the partition itself, so the Button may sit on the
    /// partition or on any ancestor.
    /// </summary>
    private void buttonComponentController()
    {
        for (int i = 0; i < partitions.Length; i++)
        {
            if (i == minPartitionNum)
            {
                    partitions[i].GetComponentInParent<Button>().interactable = true;
            }
            else
            {
                partitions[i].GetComponentInParent<Button>().interactable = false;
            }
        }
    }
}
