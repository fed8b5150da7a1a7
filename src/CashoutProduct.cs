using System;

[Serializable]
public class CashoutProduct
{
}
