namespace QUANOVAN.Soldario.Util {
	/// <summary>
	/// Delegates of two to four arguments, used for calls marshalled to the main form's thread.
	/// </summary>
	public delegate void Action<T1, T2>(T1 p1, T2 p2);
	public delegate void Action<T1, T2, T3>(T1 p1, T2 p2, T3 p3);
	public delegate void Action<T1, T2, T3, T4>(T1 p1, T2 p2, T3 p3, T4 p4);
}
