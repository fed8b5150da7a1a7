/*
 * Request body that carries the feedback text melderia_feedback takes from its input field.
 */
using System;

[Serializable]
public class feedbackRequest
{
    public string content;
}
