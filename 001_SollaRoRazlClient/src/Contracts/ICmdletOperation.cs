/*
 * Declares the operations cmdlets run between a source and a target RazlConnection: copying items,
 * versions and history, and comparing items. Each operation takes an IOperationLogger for progress
 * and messages. CancelOperation is declared alongside them for stopping a running operation.
 */
using SollaRo.RazlClient.Models;
using System;
using System.Collections.Generic;
using System.Linq;

namespace SollaRo.RazlClient.Contracts
{
    public interface ICmdletOperation
    {
        void CopyAll(IOperationLogger logger, RazlConnection source, RazlConnection target, Guid itemId, bool overwrite, bool lightningMode, bool continueOnError);
        /// <summary>
        /// from is required, while to may be null.
        /// </summary>
        void CopyHistory(IOperationLogger logger, RazlConnection source, RazlConnection target, DateTime from, DateTime? to, string[] includePaths, string[] excludePaths, bool lightningMode, bool permanentlyDelete, bool continueOnError);
        void CancelOperation();
        void CopyItem(IOperationLogger logger, RazlConnection source, RazlConnection target, Guid itemId);
        IEnumerable<DeepCompareResult> DeepCompare(IOperationLogger logger, RazlConnection source, RazlConnection target, Guid itemId);
        void CopyVersion(IOperationLogger logger, RazlConnection source, RazlConnection target, Guid itemId, string languageId, int? versionNum, int? targetVersionNum, string targetLanguageId, bool removeVersion, string versionType);
    }
}
