namespace com.welnora.service.vip
{
	/// <summary>
	/// Claims the army of a VIP level. The claim shows through the player's dynamic-change notify,
	/// which PlayerService handles.
	/// </summary>
	public class VipService : BaseService
	{
		public void vipFetchArmyRequest(int vipLevel)
		{
			RequestData requestData = new RequestData();
			requestData.code = core.msg.SocketCode.VIP_ARMY_REQUSET.ToString();
			requestData.param.Add("vipLevel", vipLevel);
			sendData(requestData);
		}
	}
}
