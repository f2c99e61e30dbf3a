namespace C_SCREEN_EFFECT{
	public class CScreenAction : CScreenValue{
		public System.Action _act;

		public override int Type(){
			return 1;
		}
		public override System.Action ActionValue{
			get{
				return _act;
			}
		}
	}
}
