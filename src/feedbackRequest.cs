using System;

[Serializable]
public class feedbackRequest
{
}
