using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows each added message on the HUD text for showTime seconds, one after another.
/// </summary>
public class MessageQueue : MonoBehaviour {
    private static Queue<Message> queue = new Queue<Message>();
    public Text messageText;
    public float showTime = 2f;
    private float timeLeft;

    public static void Add(Message message) {
        queue.Enqueue(message);
    }

    void Awake() {
        // Messages of an earlier scene are not shown in this one.
        queue.Clear();
    }

    void Update() {
        timeLeft -= Time.deltaTime;
        if (timeLeft > 0)
            return;
        if (queue.Count > 0) {
            messageText.text = queue.Dequeue().text;
            timeLeft = showTime;
        } else {
            messageText.text = string.Empty;
        }
    }
}
