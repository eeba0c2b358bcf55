/// <summary>
/// A named speed that can change at a steady rate: without end after Init, or until it reaches a
/// target after SetAcc, when "SpeedControlDone" goes out with the name.
/// </summary>
public class SpeedController
{
	private string name;
	private float speed;
	private float acc;
	private float target;
	private bool accelerating;
	private bool hasTarget;

	public SpeedController(string _name)
	{
		name = _name;
	}

	public void Init(float _speed, float _acc)
	{
		speed = _speed;
		acc = _acc;
		accelerating = true;
		hasTarget = false;
	}

	public void SetSpeed(float _speed)
	{
		speed = _speed;
		accelerating = false;
	}

	public float GetSpeed()
	{
		return speed;
	}

	public void SetAcc(float _target, float time)
	{
		target = _target;
		if (time <= 0)
		{
			Done();
			return;
		}
		acc = (target - speed) / time;
		accelerating = true;
		hasTarget = true;
	}

	public void Update(float dt)
	{
		if (!accelerating)
		{
			return;
		}
		speed += acc * dt;
		if (hasTarget && (acc >= 0 ? speed >= target : speed <= target))
		{
			Done();
		}
	}

	private void Done()
	{
		speed = target;
		accelerating = false;
		hasTarget = false;
		Messenger<string>.Broadcast("SpeedControlDone", name);
	}
}
