/*
 * Moves a second body with W, A, S and D and drives its animator the same way as the arrow-key
 * controller, with no collision handling or death state.
 */
using UnityEngine;

public class Player2Movement : MonoBehaviour
{
    private Vector2 movement;

    public Animator animator;

    public Rigidbody2D rb;

    public float moveSpeed = 5f;

    private float lastX;
    private float lastY;

    // Update is called once per frame
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.D))
        {
            movement.x = 1f;
        }

        if (Input.GetKeyDown(KeyCode.A))
        {
            movement.x = -1f;
        }

        if (Input.GetKeyDown(KeyCode.W))
        {
            movement.y = 1f;
        }

        if (Input.GetKeyDown(KeyCode.S))
        {
            movement.y = -1f;
        }

        // Releasing either key on an axis zeroes that axis, even if the opposite key is still
        // held.
        if (Input.GetKeyUp(KeyCode.S) || Input.GetKeyUp(KeyCode.W))
        {
            movement.y = 0;
        }

        if (Input.GetKeyUp(KeyCode.A) || Input.GetKeyUp(KeyCode.D))
        {
            movement.x = 0;
        }


        UpdateAnimation(movement);
    }

    void FixedUpdate()
    {
        // Diagonal input (1,1) is not normalized, so it covers about 1.41 times moveSpeed per
        // second.
        rb.MovePosition(rb.position + movement * moveSpeed * Time.fixedDeltaTime);
    }

    void UpdateAnimation(Vector2 dir)
    {
        // Idle frames send the last non-zero direction so the animator can keep the last facing.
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
}
