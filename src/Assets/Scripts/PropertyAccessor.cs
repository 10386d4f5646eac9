/*
 * Gives a behaviour single-axis access to its transform's world and local position, local y
 * rotation and rigidbody velocity, through a cached Transform and Rigidbody.
 */
using UnityEngine;

public class PropertyAccessor : MonoBehaviour {

	private Transform _myTransform;
	private Rigidbody _myRigidbody;

	public Transform MyTransform{
		get{
			// Unity's null check is also true for a destroyed object, so a destroyed component is
			// looked up again.
			if(_myTransform==null){
				_myTransform=transform;
			}
			return _myTransform;
		}
	}

	public Rigidbody MyRigidbody{
		get{
			// GetComponent gives null when the object has no Rigidbody; the velocity getters then
			// return 0 and the setters do nothing.
			if(_myRigidbody==null){
				_myRigidbody=GetComponent<Rigidbody>();
			}
			return _myRigidbody;
		}
	}

	public float XPosition{
		get{ return MyTransform.position.x; }
		set{
			// Position is a struct: copy it, change one axis and assign it back, since setting
			// transform.position.x directly does not compile.
			Vector3 temp=MyTransform.position;
			temp.x=value;
			MyTransform.position=temp;
		}
	}

	public float YPosition{
		get{ return MyTransform.position.y; }
	}

	public float ZPosition{
		get{ return MyTransform.position.z; }
		set{
			Vector3 temp=MyTransform.position;
			temp.z=value;
			MyTransform.position=temp;
		}
	}

	public float XLocalPosition{
		get{ return MyTransform.localPosition.x; }
		set{
			Vector3 temp=MyTransform.localPosition;
			temp.x=value;
			MyTransform.localPosition=temp;
		}
	}

	public float YLocalPosition{
		get{ return MyTransform.localPosition.y; }
		set{
			Vector3 temp=MyTransform.localPosition;
			temp.y=value;
			MyTransform.localPosition=temp;
		}
	}

	public float ZLocalPosition{
		set{
			Vector3 temp=MyTransform.localPosition;
			temp.z=value;
			MyTransform.localPosition=temp;
		}
	}

	/// <summary>
	/// Euler angles are read back from the rotation, so setting -90 reads as 270.
	/// </summary>
	public float YLocalRotation{
		get{ return MyTransform.localEulerAngles.y; }
		set{
			Vector3 temp=MyTransform.localEulerAngles;
			temp.y=value;
			MyTransform.localEulerAngles=temp;
		}
	}

	public float XVelocity{
		get{
			if(MyRigidbody==null){
				return 0f;
			}
			return MyRigidbody.velocity.x;
		}
		set{
			if(MyRigidbody==null){
				return;
			}
			Vector3 temp=MyRigidbody.velocity;
			temp.x=value;
			MyRigidbody.velocity=temp;
		}
	}

	public float ZVelocity{
		get{
			if(MyRigidbody==null){
				return 0f;
			}
			return MyRigidbody.velocity.z;
		}
		set{
			if(MyRigidbody==null){
				return;
			}
			Vector3 temp=MyRigidbody.velocity;
			temp.z=value;
			MyRigidbody.velocity=temp;
		}
	}
}
