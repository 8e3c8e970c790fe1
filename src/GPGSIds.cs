using UnityEngine;

/*
 * 应用到Unity中，需要使用此脚本
 * 使用 GPGSIds.id 的方式才有意义
 */

/// <summary>
/// Play games identifier.
/// </summary>
public static class GPGSIds 
{
	/// <summary>
	/// Placeholder leaderboard id that must be replaced with the id from the Play Games console.
	/// </summary>
	public const string leaderboard_rank = "YOUR_LEADERBOARD_ID";
	// 添加ID时 需要
	// 在Google Play服务后台访问 获取ID
	// 添加在此处
}
