/// <summary>
/// The result of a purchase or a restore, handed from Purchaser to ColoringController.
/// </summary>
public delegate void OnPurchase(bool success);
