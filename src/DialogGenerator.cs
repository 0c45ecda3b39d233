/*
 * Shows a list of lines one at a time as speech bubbles above the object, each for 2.5 seconds,
 * and saves the game after the last line. Dialog starts on Start when talkOnStart is set, restarts
 * when the player enters the trigger if useTrigger is set, or can be driven by other scripts
 * through StopDialog, the list and StartDialog.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TMPro;

public class DialogGenerator : MonoBehaviour
{
    public GameObject speechBubblePrefab;
    [HideInInspector]
    public int dialogNum;
    GameObject speechBubble;
    Coroutine dialogRoutine;

    public bool useTrigger;
    [Multiline]
    public List<string> dialog = new List<string>();
    public Vector3 offset = new Vector3(0.5f, 4, 0);
    public bool talkOnStart = true;

    private void Start()
    {
        if (talkOnStart)
        {
            StartDialog();
        }
    }

    public void StartDialog()
    {
        // Always restarts from the first line; dialogNum then tracks the current line while the
        // coroutine runs.
        dialogNum = 0;
        dialogRoutine = StartCoroutine(Dialog());
    }

    public void StopDialog()
    {
        if (dialogRoutine != null)
        {
            StopCoroutine(dialogRoutine);
            dialogRoutine = null;
        }
        // Removes any bubble still showing when the routine is stopped partway through a line.
        Destroy(speechBubble);
    }

    public IEnumerator Dialog()
    {
        for (int i = dialogNum; i < dialog.Count; i++)
        {
            dialogNum = i;
            // The bubble is parented to this object so it moves with it.
            speechBubble = Instantiate(speechBubblePrefab, transform.position + offset, transform.rotation, this.transform);
            TextMeshProUGUI text = speechBubble.GetComponent<SpeechBubble>().text;

            text.text = dialog[i];

            yield return new WaitForSeconds(2.5f);
            Destroy(speechBubble);
        }

        Debug.Log("Started save from end of dialog");

        GameManager.control.Save();
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (useTrigger && collision.tag == "Player")
        {
            StopDialog();
            StartDialog();
        }
    }
}
