/*
 * Stands in for a defeated boss. On Start the main camera follows it; Die shows a farewell line,
 * fades the sprite, saves the game, returns the camera to the player and removes the object.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityStandardAssets._2D;

public class DeadBoss : MonoBehaviour
{
    DialogGenerator dialog;
    Rigidbody2D rb;
    SpriteRenderer sprite;

    public string dieDialog;

    private void Awake()
    {
        rb = GetComponent<Rigidbody2D>();
        dialog = GetComponent<DialogGenerator>();
        sprite = GetComponent<SpriteRenderer>();
    }

    private void Start()
    {
        Camera.main.GetComponent<Camera2DFollow>().target = transform;
    }

    private void Update()
    {
       
    }

    /// <summary>
    /// Zero gravity holds the body in place, and the dialog list is replaced by the single
    /// dieDialog line before it restarts. The fade lowers alpha from 0.5 by 0.025 every 0.1 s,
    /// about 21 steps or two seconds.
    /// </summary>
    public IEnumerator Die()
    {
        rb.gravityScale = 0;

        dialog.StopDialog();
        dialog.dialog.Clear();
        dialog.dialog.Add(dieDialog);
        dialog.dialogNum = 0;
        dialog.StartDialog();

        Color spriteColor = new Color(1, 1, 1, 1);

        for (float i = 0.5f; i >= 0; i -= 0.025f)
        {
            spriteColor = new Color(1, 1, 1, i);
            sprite.color = spriteColor;
            yield return new WaitForSeconds(0.1f);
        }

        Debug.Log("Started save from dying boss");
        
        GameManager.control.Save();

        Camera.main.GetComponent<Camera2DFollow>().target = GameManager.control.player.transform;
        Destroy(gameObject);
    }
}
