namespace com.landaLia
{
	/// <summary>
	/// One timer of TimerManger: fires tickEvent with its arguments once ResetTriggerTime seconds
	/// have passed, again every ResetTriggerTime seconds when isRepeat, or every frame when
	/// isEnterFrame. Dispose stops it.
	/// </summary>
	public class Timer
	{
		public CallFun tickEvent;
		public int timerId;
		public bool isRepeat;
		public object[] arguments;
		public float ResetTriggerTime;
		public bool isEnterFrame;

		private float elapsed;
		private bool finished;

		public void Update(float deltaTime)
		{
			if (finished || tickEvent == null)
				return;
			if (isEnterFrame)
			{
				tickEvent(arguments);
				return;
			}
			elapsed += deltaTime;
			if (elapsed < ResetTriggerTime)
				return;
			elapsed -= ResetTriggerTime;
			finished = !isRepeat;
			tickEvent(arguments);
		}

		public void Dispose()
		{
			finished = true;
			tickEvent = null;
			arguments = null;
		}
	}
}
