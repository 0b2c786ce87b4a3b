/// <summary>
/// One line of text that MessageQueue shows on the HUD.
/// </summary>
public class Message {
    public string text;

    public Message(string text) {
        this.text = text;
    }
}
