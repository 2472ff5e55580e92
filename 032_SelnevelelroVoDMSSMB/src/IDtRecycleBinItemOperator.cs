using System;

using Selnevel.elroVo.Common.Data;
using Selnevel.elroVo.DMS.Exception;
using Selnevel.elroVo.DMS.Utility;
using Selnevel.elroVo.DMS.Utility.IwzToolkit;
using System.Threading;

namespace Selnevel.elroVo.DMS.SMB
{
	/// <summary>
	/// ゴミ箱の操作に関するオペレータを定義します。
	/// </summary>
	interface IDtRecycleBinItemOperator
	{
		/// <summary>
		/// ゴミ箱へ移動
		/// </summary>
		/// <remarks>
		/// 指定アイテム配下に存在するアイテムも含めて、ゴミ箱へ移動させます。
		/// </remarks>
		/// <param name="activeItem">ゴミ箱に移動させたいアイテム</param>
		/// <param name="bForce">強制削除フラグ</param>
		/// <param name="i_recycleBinUsed">ゴミ箱の利用状態</param>
		/// <param name="i_isLock">ロックフラグ</param>
		/// <returns>処理対象アイテムの新しい名前を保持するゴミ箱アイテム</returns>
		/// <exception cref="CDtArgumentException">ゴミ箱へ移動させたいアイテムが、他のユーザーによって使用されていた場合</exception>
		/// <exception cref="CDtDMSException">処理中に設定エラーが発生した場合</exception>
		CDtRecycleBinItem MoveTo(CDtItem activeItem, bool bForce, int i_recycleBinUsed, bool i_isLock, IProgress<string> i_progress, CancellationToken i_cancellationToken);

		/// <summary>
		/// ゴミ箱から復元
		/// </summary>
		/// <remarks>
		/// 引数で指定されたゴミ箱アイテムの指す先を、もとの場所に移動させます。
		/// </remarks>
		/// <param name="deadItm">復元対象のゴミ箱アイテム</param>
		/// <param name="isReadOnlyOperation">読み取り専用で処理を行うか</param>
		/// <param name="i_recycleBinUsed">ゴミ箱の利用状態</param>
		/// <returns>もとの場所に戻された生きているアイテム</returns>
		/// <exception cref="CDtArgumentException">ゴミ箱にそのまま戻せない場合</exception>
		/// <exception cref="CDtDMSException">処理中に設定エラーが発生した場合</exception>
		CDtItem RestoreFrom(CDtRecycleBinItem deadItm, bool isReadOnlyOperation, int i_recycleBinUsed, IProgress<string> i_progress, CancellationToken i_cancellationToken);

		/// <summary>
		/// 完全削除
		/// </summary>
		/// <remarks>
		/// 指定アイテムを元に戻せないゴミ箱から完全に削除します。
		/// </remarks>
		/// <param name="deadItem">完全に削除するゴミ箱アイテム</param>
		/// <exception cref="CDtItemLockedException">指定のゴミ箱アイテムが使用中の為、削除できない場合</exception>
		/// <exception cref="CDtArgumentException">操作の対象に出来ない種類のゴミ箱アイテムだった場合</exception>
		/// <exception cref="CDtArgumentException">有効な引数が与えられていない場合</exception>
		/// <exception cref="CDtArgumentException">与えられたCDtItemが別のハンドラに属する場合</exception>
		/// <exception cref="CDtArgumentException">指定の書式が不正の場合</exception>
		/// <exception cref="CDtArgumentException">メタファイル削除順序が不正の場合</exception>
		/// <exception cref="CDtMetaNotFoundException">指定のアイテムの内部情報が見つからなかった場合</exception>
		/// <exception cref="CDtMetaNotFoundException">指定のキーファイルがゴミ箱にない場合</exception>
		/// <exception cref="CDtMetaNotFoundException">ゴミ箱を持つアイテムの内部表現の場所に指定のアイテム用のゴミ箱用データがなかった場合</exception>
		/// <exception cref="CDtAccessDeniedException">ゴミ箱の内部表現が見つからなかった場合</exception>
		/// <exception cref="CDtDMSException">ライブラリが参照アウトだった場合</exception>
		/// <exception cref="CDtDMSException">既にゴミ箱にある項目を再度ゴミ箱に入れようとした場合</exception>
		/// <exception cref="CDtDMSException">通常処理では有り得ない不正な状態をゴミ箱で検出した場合</exception>
		void Clear(CDtRecycleBinItem deadItem);
	}
}
