namespace C_SCREEN_EFFECT{
	//传给特效的一个参数: Type() 0 是float(AbsEffect.SetFloat) 1 是回调(AbsEffect.SetAction)
	public abstract class CScreenValue{
		public string _key;

		public string Key{
			get{
				return _key;
			}
		}
		public abstract int Type();

		public virtual float FloatValue{
			get{
				return 0;
			}
		}
		public virtual System.Action ActionValue{
			get{
				return null;
			}
		}
	}
}
