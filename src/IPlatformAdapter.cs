/*
 * Contract for a platform SDK bridge: setup, login and logout, payment with server, order and role
 * identifiers, a user centre, role data passed as LitJson data, named platform calls, and APK
 * update from a URL.
 */
using System;
using LitJson;
public interface IPlatformAdapter
{
    void init(System.Object data = null);
    void login();
    void exitSDK();
    void pay(float money, float diamond, string serverId, string orderId, string roleId = null, string pid = null,string title="");
    void showCenter();
    void logout();
    void setRoleData(JsonData data);
    void doPlatformFunc(string key, System.Object data);
    void balance();
    void updateApk(string updateUrl, string oldVersion, string newVersion);
}
