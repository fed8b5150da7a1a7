/*
 * Carries a message with an integer type, a title and body text.
 */
using System;

[Serializable]
public class GeneralMessage {
    public int type;
    public string title;
    public string message;
}
