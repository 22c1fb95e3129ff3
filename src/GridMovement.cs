/*
 * Moves the player with the arrow keys, reports direction to the animator and reacts to collisions
 * by tag. Touching a Poster object turns on a highlight tile, which LateUpdate keeps three cells
 * above the player, and lets Space stamp the banner tiles. Touching Escape after that loads the
 * victory scene, and an Enemy hit freezes the player and loads a different scene.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Tilemaps;
using UnityEngine.SceneManagement;

public class GridMovement : MonoBehaviour
{
    /// <summary>
    /// Each axis holds -1, 0 or 1, and diagonals are not normalized, so (1,1) moves about 1.41
    /// times faster than a single axis.
    /// </summary>
    private Vector2 movement;

    public Animator animator;

    public Rigidbody2D rb;

    public float moveSpeed = 5f;

    public Tilemap objectiveMap;

    public Tile interestTile;

    public Tile[] banner;

    private Vector3Int previous;

    private float lastX;
    private float lastY;

    private Color posterColor;

    private Vector3Int posterPosition;

    private bool isDead;

    private bool canSetPoster;
    private bool setPoster;
    // Start is called before the first frame update
    void Start()
    {
        isDead = false;
        canSetPoster = false;
        setPoster = false;
    }

    // Update is called once per frame
    void Update()
    {
        // After death, input is ignored and movement stays zero, so FixedUpdate keeps the body
        // still.
        if (isDead)
        {
            return;
        }
        if (Input.GetKeyDown(KeyCode.RightArrow))
        {
            movement.x = 1f;
        }

        if (Input.GetKeyDown(KeyCode.LeftArrow))
        {
            movement.x = -1f;
        }

        if (Input.GetKeyDown(KeyCode.UpArrow))
        {
            movement.y = 1f;
        }

        if (Input.GetKeyDown(KeyCode.DownArrow))
        {
            movement.y = -1f;
        }

        // Releasing either key of an axis zeroes that axis, so holding Right, tapping Left and
        // releasing it stops horizontal motion.
        if (Input.GetKeyUp(KeyCode.DownArrow) || Input.GetKeyUp(KeyCode.UpArrow))
        {
            movement.y = 0;
        }

        if (Input.GetKeyUp(KeyCode.LeftArrow) || Input.GetKeyUp(KeyCode.RightArrow))
        {
            movement.x = 0;
        }

        UpdateAnimation(movement);

        if (Input.GetKeyDown(KeyCode.Space))
        {
            placePoster();
        }
    }

    void FixedUpdate()
    {
        // Example: with moveSpeed 5 and a 0.02 s physics step, the body moves 0.1 units each step.
        rb.MovePosition(rb.position + movement * moveSpeed * Time.fixedDeltaTime);
    }

    void UpdateAnimation(Vector2 dir)
    {
        // When idle, the last non-zero direction is sent so the idle pose keeps facing the way the
        // player last moved.
        if (dir.x == 0 && dir.y == 0)
        {
            animator.SetFloat("LastDirX", lastX);
            animator.SetFloat("LastDirY", lastY);
            animator.SetBool("Movement", false);
        }
        else
        {
            lastX = dir.x;
            lastY = dir.y;
            animator.SetBool("Movement", true);
        }

        animator.SetFloat("DirX", dir.x);
        animator.SetFloat("DirY", dir.y);
    }

    void OnCollisionEnter2D(Collision2D other)
    {

        if (other.gameObject.tag == "Enemy")
        {
            animator.SetBool("IsDead", true);
            isDead = true;
            movement = Vector2.zero;
            rb.velocity = Vector2.zero;
            StartCoroutine(triggerGameOver());
        }
        else if (other.gameObject.tag == "Poster")
        {
            Debug.Log("Hit the desired Area");
            canSetPoster = true;
            // Redraws the highlight cleared on leaving; LateUpdate moves it if the target cell changed.
            objectiveMap.SetTile(previous, interestTile);
        }
        else if (other.gameObject.tag == "Escape" && setPoster)
        {
            // Without a placed banner, touching Escape does nothing.
            Debug.Log("Victory");
            SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex + 2);
        }
    }

    /// <summary>
    /// Waits 1.5 seconds, then loads the scene one build index after the current one.
    /// </summary>
    IEnumerator triggerGameOver()
    {
        yield return new WaitForSeconds(1.5f);
        SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex + 1);
    }

    void OnCollisionExit2D(Collision2D other)
    {
        if (other.gameObject.tag == "Poster")
        {
            canSetPoster = false;
            objectiveMap.SetTile(previous, null);
        }
    }


    // Called once per frame after Update
    void LateUpdate()
    {
        if (!canSetPoster)
        {
            return;
        }
        // Example: a player in cell (4,-1) gives a highlight at (4,2), and the tilemap is changed
        // only when that cell changes.
        Vector3Int interested = objectiveMap.WorldToCell(this.transform.position);
        interested.y += 3;
        if (interested != previous)
        {
            objectiveMap.SetTile(interested, interestTile);
            objectiveMap.SetTile(previous, null);
            previous = interested;
        }
    }

    private void placePoster()
    {
        if (!canSetPoster)
        {
            Debug.Log("Cannot Set Poster");
            return;
        }
        Vector3Int start = objectiveMap.WorldToCell(this.transform.position);
        // Banner tiles go two rows above the player, from left to right: three tiles from cell
        // (4,-1) fill (4,1), (5,1) and (6,1).
        start.y += 2;

        foreach (Tile sect in banner)
        {
            objectiveMap.SetTile(start, sect);
            start.x += 1;
        }

        // This flag is set even when the banner array is empty, and it still unlocks the Escape
        // victory.
        setPoster = true;
    }
}
