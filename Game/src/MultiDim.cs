using System;

[Serializable]
public class MultiDim
{
	/// <summary>
	/// One frame list per object id; each starts empty so an id without frames is already complete.
	/// </summary>
	public static RecordingFrame[][] JaggedFrame(int size)
	{
		RecordingFrame[][] lists = new RecordingFrame[size][];
		for (int i = 0; i < size; i++)
		{
			lists[i] = new RecordingFrame[0];
		}
		return lists;
	}
}
