/*
 * Request type with no fields, so it carries no data of its own.
 */
using System;

[Serializable]
public class iapRequest
{
}
