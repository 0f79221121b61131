/// <summary>
/// Keeps one shared wave record (wave ID, countdown time, state, starting at PEACE) that is created
/// on the first GetInstance call and then returned to every caller.
/// </summary>
public class FPSManager  {
        static FPSManager _this;
 
        /// <summary>
        /// 波id
        /// </summary>
        public int _WaveID = 0;
        
        /// <summary>
        /// 开始倒计时
        /// </summary>
        public float _Time = 0;

        /// <summary>
        /// 状态
        /// </summary>
        public FPSState _State = FPSState.PEACE;

        /// <summary>
        /// Private so that outside code can only get the instance through GetInstance.
        /// </summary>
        private FPSManager()
        {
            
        }

        public static FPSManager GetInstance()
        {
            if (_this == null)
            {
                _this = new FPSManager();
            }


            return _this;
        }
    }
