/*
 * Request body that names one cash-out reward by its product id; popup_cashout fills it.
 */
using System;

[Serializable]
public class cashoutRequest
{
    public int id;
}
