/*
 * Declares writing a list of locks as binary output into a folder.
 */
using ALROLIO.Dal.Entities;
using System.Collections.Generic;

namespace ALROLIO.Common.Modules.BlServices
{
    public interface ILockBinaryExporter
    {
        void Export(List<Lock> locks, string folderPath);
    }
}
