/// <summary>
/// Callback for a property change, giving the sender and the changed property's name.
/// </summary>
public delegate void SROptionsPropertyChanged(object sender, string propertyName);
