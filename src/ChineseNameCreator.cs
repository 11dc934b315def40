using UnityEngine;

/// <summary>
/// Makes a random Chinese name: a family name and a given name of one or two characters.
/// </summary>
public static class ChineseNameCreator
{
	private const string familyNames = "赵钱孙李周吴郑王冯陈褚卫蒋沈韩杨朱秦许何吕张孔曹严华金魏陶姜谢邹喻柏章苏潘葛范彭鲁马方任袁柳唐罗薛雷贺汤殷毛郝顾孟黄萧程";
	private const string givenNames = "伟刚勇毅俊峰强军平保东文辉力明永健世广志义兴良海山仁波宁贵福生龙元全国胜学祥才发武新利清飞彬富顺信子杰涛昌成康星光天达安岩中茂进林有坚和彪博诚先敬震振壮会思群豪心邦承乐绍功松善厚庆磊民友裕河哲江超浩亮政谦亨奇固之轮翰朗伯宏言若鸣朋斌梁栋维启克伦翔旭鹏泽晨辰士以建家致树炎德行时泰盛雄琛钧冠策腾楠榕风航弘";

	public static string getRandomChineseName()
	{
		string name = familyNames[Random.Range(0, familyNames.Length)].ToString();
		int length = Random.Range(1, 3);
		for (int i = 0; i < length; i++)
			name += givenNames[Random.Range(0, givenNames.Length)];
		return name;
	}
}
