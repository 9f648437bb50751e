// Stand-in for the SmartIAP in-app store: no payment can be made here, so every purchase answers
// unpaid and a restore finds nothing. Each call prints one line of what it was asked.
using System;

public class SmartIAP {
    static readonly SmartIAP instance = new SmartIAP();
    public static SmartIAP Instance() => instance;
    public void Purchase(string productId) => Console.WriteLine("SmartIAP: Purchase " + productId + ": not paid");
    public void RestoreCompletedTransactions() => Console.WriteLine("SmartIAP: RestoreCompletedTransactions: nothing to restore");
}
