/*
 * Handles the role-naming and role-creation steps of the new-player guide and reports guide
 * progress to the server. The replies to name confirmation (1030) and role creation (1035) each
 * carry one boolean in content "1". onGetContent1BoolResponse extracts that boolean, and
 * onReceiveData broadcasts it under a separate message name for each code. A 1220 reply is
 * accepted and nothing is done with it.
 */
using com.welnora.service;
using LitJson;
using com.welnora.module.prop;

namespace com.welnora.service.guide
{
    public class GuideService : BaseService
    {

        /// <summary>
        /// 新手引导服务
        /// </summary>
        public GuideService()
        {
            //新手角色名称确认响应
            codes[0] = 1030;
            //新手角色创建响应
            codes[1] = 1035;
            //玩家每一步新手引导完成通知
            codes[2] = 1220;

        }

        public override void onReceiveData(JsonData data)
        {
            string code = data["code"].ToString();
            if (code == 1030.ToString())
            {
                bool isPass = onGetContent1BoolResponse(data);
                // Listeners must subscribe to this exact message name, spelling included.
                MessageManger.sendMessage("rele_name_confirm_response", isPass);
            }
            else if (code == 1035.ToString())
            {
                bool isPass = onGetContent1BoolResponse(data);
                MessageManger.sendMessage("create_role_response", isPass);
            }
            else if (code == 1220.ToString())
            {

            }

        }

        /// <summary>
        /// 角色名称确认请求
        /// </summary>
        public void roleNameConfirmRequest(string roleName)
        {
            RequestData requestData = new RequestData();
            requestData.param.Add("roleName", roleName);
            requestData.code = 1030.ToString();
            sendData(requestData);
        }

        /// <summary>
        /// 角色创建请求
        /// </summary>
        public void createRoleRequest(string name)
        {
            RequestData requestData = new RequestData();
            // The creation request sends the name under "name", while the confirmation request
            // uses "roleName".
            requestData.param.Add("name", name);
            requestData.code = 1035.ToString();
            sendData(requestData);
        }

        /// <summary>
        /// Reports one finished guide step to the server. Nothing is stored locally.
        /// </summary>
        public void oneGuideComplete(int step)
        {
            RequestData requestData = new RequestData();
            requestData.param.Add("step", step);
            requestData.code = 1220.ToString();
            sendData(requestData);
        }

        /// <summary>
        /// 获得content键值对 key=1的数据
        /// </summary>
        private bool onGetContent1BoolResponse(JsonData data)
        {
            // The bool cast throws if content "1" is not a JSON boolean, and a missing key makes
            // the indexer throw.
            return (bool)data["content"]["1"];
        }
    }
}
