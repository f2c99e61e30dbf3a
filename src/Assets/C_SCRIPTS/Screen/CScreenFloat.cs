namespace C_SCREEN_EFFECT{
	public class CScreenFloat : CScreenValue{
		public float _value;

		public CScreenFloat(){
		}
		public CScreenFloat(string key,float value){
			_key = key;
			_value = value;
		}
		public override int Type(){
			return 0;
		}
		public override float FloatValue{
			get{
				return _value;
			}
		}
	}
}
