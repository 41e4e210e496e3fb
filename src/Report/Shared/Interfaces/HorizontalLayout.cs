namespace Alsaren.miviVel.Report.Shared.Interfaces
{
	//水平布局 
	public enum HorizontalLayout
	{
		/// <summary>
		/// Stretch is the last value, 3.
		/// </summary>
		Left, Center, Right, Stretch //左, 中, 右, 伸缩
	}
}
