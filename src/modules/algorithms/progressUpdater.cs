/*
 * Takes one calibration worker's progress report and shows it in the WPF window. The worker's
 * percent is stored in the main window's calibration_master_progress collection and written to the
 * matching Syncfusion progress bar. The whole update goes through
 * Application.Current.Dispatcher.Invoke, so it runs on the UI thread and the calling worker thread
 * blocks until it finishes. Calls from many workers therefore run one at a time. Worker index n is
 * routed to the bar whose name ends in n + 1 (01 to 99, then 100 to 192). The routing is a long
 * run of separate if tests, all of which are evaluated on every call that gets past the store.
 */
using Syncfusion.UI.Xaml.ProgressBar;
using System;
using System.Linq;
using System.Windows;

namespace SWATPlusToolbox.modules.algorithms
{
    /// <summary>
    /// Provides methods for updating calibration multithread process progress information in the UI.
    /// </summary>
    internal partial class progressUpdater
    {
        /// <summary>
        /// Updates the progress bar UI for a specific calibration process based on its iteration progress.
        /// This method uses the WPF dispatcher to ensure thread-safe UI updates.
        /// </summary>
        /// <param name="processNumber">Index of the process to update (0-191)</param>
        /// <param name="percent">Progress percentage (0-100) for the process</param>
        public static void updateProcessProgressInfo(int processNumber, int percent)
        {
            // Use the dispatcher to ensure UI updates happen on the UI thread
            Application.Current.Dispatcher.Invoke(() =>
            {
                // Get reference to main window and its calibration progress tracking array
                var mainWindow = Application.Current.Dispatcher.Invoke(() => { return (MainWindow)Application.Current.MainWindow; });
                // The window is fetched with a second Dispatcher.Invoke nested inside the outer
                // one. Because this code already runs on the dispatcher thread, that inner call
                // runs its lambda directly and returns the cast window. The slot at processNumber
                // is overwritten, not added to, so a worker that reports 40 and then 35 leaves 35.
                // A processNumber outside the collection's bounds throws here, before any bar is
                // touched, and Dispatcher.Invoke rethrows that exception on the calling worker.
                // The store comes first so the mean computed below includes this report. For
                // example, slots {50, 51} average 50.5, which the int cast truncates to 50.
                mainWindow.calibration_master_progress[processNumber] = percent;

                // Calculate overall progress as average of all processes
                int master_progress = (int)mainWindow.calibration_master_progress.Average();

                // Update individual progress bar in UI based on process number
                if (processNumber == 0)
                {
                    // Progress receives the raw percent with no clamping or rounding, so any int
                    // the worker passes, even one outside 0-100, is handed to the control as is.
                    // Index 0 maps to bar _01, which shows the plus-one offset between worker
                    // index and bar name.
                    mainWindow.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_01.Progress = percent;
                }
                // Each test is a separate if, not an else-if, so after one matches, the remaining
                // comparisons still run. A call for index 1 makes more than 190 further false
                // integer comparisons, all inside the same dispatcher callback.
                if (processNumber == 1)
                {
                    mainWindow.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_02.Progress = percent;
                }
                if (processNumber == 2)
                {
                    mainWindow.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_03.Progress = percent;
                }
                if (processNumber == 3)
                {
                    mainWindow.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_04.Progress = percent;
                }
                if (processNumber == 4)
                {
                    mainWindow.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_05.Progress = percent;
                }
                if (processNumber == 5)
                {
                    mainWindow.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_06.Progress = percent;
                }
                if (processNumber == 6)
                {
                    mainWindow.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_07.Progress = percent;
                }
                if (processNumber == 7)
                {
                    mainWindow.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_08.Progress = percent;
                }
                if (processNumber == 8)
                {
                    mainWindow.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_09.Progress = percent;
                }
                // Index 9 is the last single-digit index, and it writes bar _10, the first
                // two-digit bar name. At this boundary the suffix differs from the index in both
                // value and width, so the names cannot be built by padding the index alone.
                if (processNumber == 9)
                {
                    mainWindow.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_10.Progress = percent;
                }
                // From index 10 on, the bar suffix needs no leading zero. Index 10 writes _11,
                // index 11 writes _12, and so on, following the same plus-one rule.
                if (processNumber == 10)
                {
                    mainWindow.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_11.Progress = percent;
                }
                if (processNumber == 11)
                {
                    mainWindow.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_12.Progress = percent;
                }
                if (processNumber == 12)
                {
                    mainWindow.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_13.Progress = percent;
                }
                if (processNumber == 13)
                {
                    mainWindow.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_14.Progress = percent;
                }
                if (processNumber == 14)
                {
                    mainWindow.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_15.Progress = percent;
                }
                if (processNumber == 15)
                {
                    mainWindow.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_16.Progress = percent;
                }
                if (processNumber == 16)
                {
                    mainWindow.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_17.Progress = percent;
                }
                if (processNumber == 17)
                {
                    mainWindow.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_18.Progress = percent;
                }
                if (processNumber == 18)
                {
                    mainWindow.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_19.Progress = percent;
                }
                if (processNumber == 19)
                {
                    mainWindow.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_20.Progress = percent;
                }
                // Every branch reaches its bar through the same member path from the main window:
                // uiCalibration, then uiCalibrationAutomatic, then uiProgress. Renaming any part
                // of that path, or the bar fields themselves, means editing each branch
                // separately.
                if (processNumber == 20)
                {
                    mainWindow.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_21.Progress = percent;
                }
                if (processNumber == 21)
                {
                    mainWindow.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_22.Progress = percent;
                }
                if (processNumber == 22)
                {
                    mainWindow.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_23.Progress = percent;
                }
                if (processNumber == 23)
                {
                    mainWindow.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_24.Progress = percent;
                }
                if (processNumber == 24)
                {
                    mainWindow.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_25.Progress = percent;
                }
                if (processNumber == 25)
                {
                    mainWindow.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_26.Progress = percent;
                }
                if (processNumber == 26)
                {
                    mainWindow.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_27.Progress = percent;
                }
                if (processNumber == 27)
                {
                    mainWindow.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_28.Progress = percent;
                }
                if (processNumber == 28)
                {
                    mainWindow.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_29.Progress = percent;
                }
                if (processNumber == 29)
                {
                    mainWindow.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_30.Progress = percent;
                }
                // The order of the branches has no effect on the result. The tests are independent
                // ifs that each assign the same percent, so moving one only changes when its
                // comparison is evaluated, not which bar a given index writes.
                if (processNumber == 30)
                {
                    mainWindow.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_31.Progress = percent;
                }
                if (processNumber == 31)
                {
                    mainWindow.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_32.Progress = percent;
                }
                if (processNumber == 32)
                {
                    mainWindow.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_33.Progress = percent;
                }
                if (processNumber == 33)
                {
                    mainWindow.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_34.Progress = percent;
                }
                if (processNumber == 34)
                {
                    mainWindow.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_35.Progress = percent;
                }
                if (processNumber == 35)
                {
                    mainWindow.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_36.Progress = percent;
                }
                if (processNumber == 36)
                {
                    mainWindow.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_37.Progress = percent;
                }
                if (processNumber == 37)
                {
                    mainWindow.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_38.Progress = percent;
                }
                if (processNumber == 38)
                {
                    mainWindow.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_39.Progress = percent;
                }
                // Handling a new index takes both a new branch here and a slot in
                // calibration_master_progress. Without the slot, the store at the top throws
                // before any branch runs, and the bar is never updated.
                if (processNumber == 39)
                {
                    mainWindow.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_40.Progress = percent;
                }
                if (processNumber == 40)
                {
                    mainWindow.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_41.Progress = percent;
                }
                if (processNumber == 41)
                {
                    mainWindow.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_42.Progress = percent;
                }
                if (processNumber == 42)
                {
                    mainWindow.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_43.Progress = percent;
                }
                if (processNumber == 43)
                {
                    mainWindow.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_44.Progress = percent;
                }
                if (processNumber == 44)
                {
                    mainWindow.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_45.Progress = percent;
                }
                if (processNumber == 45)
                {
                    mainWindow.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_46.Progress = percent;
                }
                if (processNumber == 46)
                {
                    mainWindow.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_47.Progress = percent;
                }
                if (processNumber == 47)
                {
                    mainWindow.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_48.Progress = percent;
                }
                if (processNumber == 48)
                {
                    mainWindow.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_49.Progress = percent;
                }
                if (processNumber == 49)
                {
                    mainWindow.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_50.Progress = percent;
                }
                // Index 50 writes bar _51. The plus-one offset holds at every branch, so the bar
                // number a user sees is the worker index counted from one.
                if (processNumber == 50)
                {
                    mainWindow.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_51.Progress = percent;
                }
                if (processNumber == 51)
                {
                    mainWindow.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_52.Progress = percent;
                }
                if (processNumber == 52)
                {
                    mainWindow.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_53.Progress = percent;
                }
                if (processNumber == 53)
                {
                    mainWindow.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_54.Progress = percent;
                }
                if (processNumber == 54)
                {
                    mainWindow.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_55.Progress = percent;
                }
                if (processNumber == 55)
                {
                    mainWindow.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_56.Progress = percent;
                }
                if (processNumber == 56)
                {
                    mainWindow.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_57.Progress = percent;
                }
                if (processNumber == 57)
                {
                    mainWindow.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_58.Progress = percent;
                }
                if (processNumber == 58)
                {
                    mainWindow.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_59.Progress = percent;
                }
                if (processNumber == 59)
                {
                    mainWindow.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_60.Progress = percent;
                }
                // Worked trace: processNumber 60 passes the store, fails the earlier tests for 0
                // through 59, matches here, and sets bar _61 to the reported percent. The later
                // tests are still evaluated and fail.
                if (processNumber == 60)
                {
                    mainWindow.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_61.Progress = percent;
                }
                if (processNumber == 61)
                {
                    mainWindow.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_62.Progress = percent;
                }
                if (processNumber == 62)
                {
                    mainWindow.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_63.Progress = percent;
                }
                if (processNumber == 63)
                {
                    mainWindow.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_64.Progress = percent;
                }
                if (processNumber == 64)
                {
                    mainWindow.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_65.Progress = percent;
                }
                if (processNumber == 65)
                {
                    mainWindow.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_66.Progress = percent;
                }
                if (processNumber == 66)
                {
                    mainWindow.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_67.Progress = percent;
                }
                if (processNumber == 67)
                {
                    mainWindow.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_68.Progress = percent;
                }
                if (processNumber == 68)
                {
                    mainWindow.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_69.Progress = percent;
                }
                if (processNumber == 69)
                {
                    mainWindow.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_70.Progress = percent;
                }
                // If a worker calls twice in quick succession with 10 and then 20, the two
                // dispatcher callbacks run in call order. Invoke blocks the worker until the first
                // has finished before it can issue the second, so bar _71 ends at 20.
                if (processNumber == 70)
                {
                    mainWindow.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_71.Progress = percent;
                }
                if (processNumber == 71)
                {
                    mainWindow.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_72.Progress = percent;
                }
                if (processNumber == 72)
                {
                    mainWindow.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_73.Progress = percent;
                }
                if (processNumber == 73)
                {
                    mainWindow.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_74.Progress = percent;
                }
                if (processNumber == 74)
                {
                    mainWindow.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_75.Progress = percent;
                }
                if (processNumber == 75)
                {
                    mainWindow.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_76.Progress = percent;
                }
                if (processNumber == 76)
                {
                    mainWindow.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_77.Progress = percent;
                }
                if (processNumber == 77)
                {
                    mainWindow.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_78.Progress = percent;
                }
                if (processNumber == 78)
                {
                    mainWindow.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_79.Progress = percent;
                }
                // Reports for different workers touch different slots and different bars, but they
                // share the one UI thread. Any long-running work on that thread delays every
                // worker's call, because each worker waits inside Invoke until its own update
                // completes.
                if (processNumber == 79)
                {
                    mainWindow.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_80.Progress = percent;
                }
                if (processNumber == 80)
                {
                    mainWindow.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_81.Progress = percent;
                }
                if (processNumber == 81)
                {
                    mainWindow.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_82.Progress = percent;
                }
                if (processNumber == 82)
                {
                    mainWindow.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_83.Progress = percent;
                }
                if (processNumber == 83)
                {
                    mainWindow.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_84.Progress = percent;
                }
                if (processNumber == 84)
                {
                    mainWindow.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_85.Progress = percent;
                }
                if (processNumber == 85)
                {
                    mainWindow.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_86.Progress = percent;
                }
                if (processNumber == 86)
                {
                    mainWindow.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_87.Progress = percent;
                }
                if (processNumber == 87)
                {
                    mainWindow.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_88.Progress = percent;
                }
                if (processNumber == 88)
                {
                    mainWindow.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_89.Progress = percent;
                }
                if (processNumber == 89)
                {
                    mainWindow.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_90.Progress = percent;
                }
                if (processNumber == 90)
                {
                    mainWindow.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_91.Progress = percent;
                }
                if (processNumber == 91)
                {
                    mainWindow.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_92.Progress = percent;
                }
                if (processNumber == 88)
                {
                    mainWindow.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_89.Progress = percent;
                }
                if (processNumber == 89)
                {
                    mainWindow.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_90.Progress = percent;
                }
                if (processNumber == 90)
                {
                    mainWindow.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_91.Progress = percent;
                }
                if (processNumber == 91)
                {
                    mainWindow.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_92.Progress = percent;
                }
                // Index 92 writes bar _93. The mapping continues unchanged through the higher
                // indices, one branch per index up to 191.
                if (processNumber == 92)
                {
                    mainWindow.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_93.Progress = percent;
                }
                if (processNumber == 93)
                {
                    mainWindow.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_94.Progress = percent;
                }
                if (processNumber == 94)
                {
                    mainWindow.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_95.Progress = percent;
                }
                if (processNumber == 95)
                {
                    mainWindow.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_96.Progress = percent;
                }
                if (processNumber == 96)
                {
                    mainWindow.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_97.Progress = percent;
                }
                if (processNumber == 97)
                {
                    mainWindow.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_98.Progress = percent;
                }
                if (processNumber == 98)
                {
                    mainWindow.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_99.Progress = percent;
                }
                // Index 99 writes _100, the first three-digit bar name. The suffix is not padded
                // to a fixed width, so the first bar is _01 rather than _001, and code that builds
                // these names must handle widths of two and three digits.
                if (processNumber == 99)
                {
                    mainWindow.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_100.Progress = percent;
                }
                // Index 100 writes _101. From here to the end, every suffix has three digits and
                // is still the index plus one.
                if (processNumber == 100)
                {
                    mainWindow.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_101.Progress = percent;
                }
                if (processNumber == 101)
                {
                    mainWindow.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_102.Progress = percent;
                }
                if (processNumber == 102)
                {
                    mainWindow.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_103.Progress = percent;
                }
                if (processNumber == 103)
                {
                    mainWindow.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_104.Progress = percent;
                }
                if (processNumber == 104)
                {
                    mainWindow.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_105.Progress = percent;
                }
                if (processNumber == 105)
                {
                    mainWindow.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_106.Progress = percent;
                }
                if (processNumber == 106)
                {
                    mainWindow.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_107.Progress = percent;
                }
                if (processNumber == 107)
                {
                    mainWindow.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_108.Progress = percent;
                }
                if (processNumber == 108)
                {
                    mainWindow.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_109.Progress = percent;
                }
                if (processNumber == 109)
                {
                    mainWindow.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_110.Progress = percent;
                }
                if (processNumber == 110)
                {
                    mainWindow.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_111.Progress = percent;
                }
                if (processNumber == 111)
                {
                    mainWindow.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_112.Progress = percent;
                }
                if (processNumber == 112)
                {
                    mainWindow.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_113.Progress = percent;
                }
                if (processNumber == 113)
                {
                    mainWindow.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_114.Progress = percent;
                }
                if (processNumber == 114)
                {
                    mainWindow.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_115.Progress = percent;
                }
                if (processNumber == 115)
                {
                    mainWindow.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_116.Progress = percent;
                }
                if (processNumber == 116)
                {
                    mainWindow.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_117.Progress = percent;
                }
                if (processNumber == 117)
                {
                    mainWindow.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_118.Progress = percent;
                }
                if (processNumber == 118)
                {
                    mainWindow.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_119.Progress = percent;
                }
                if (processNumber == 119)
                {
                    mainWindow.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_120.Progress = percent;
                }
                // A report of 0 overwrites whatever bar _121 showed before, because the assignment
                // always replaces Progress. Nothing here compares the new value with the earlier
                // one, so progress can move backwards on screen.
                if (processNumber == 120)
                {
                    mainWindow.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_121.Progress = percent;
                }
                if (processNumber == 121)
                {
                    mainWindow.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_122.Progress = percent;
                }
                if (processNumber == 122)
                {
                    mainWindow.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_123.Progress = percent;
                }
                if (processNumber == 123)
                {
                    mainWindow.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_124.Progress = percent;
                }
                if (processNumber == 124)
                {
                    mainWindow.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_125.Progress = percent;
                }
                if (processNumber == 125)
                {
                    mainWindow.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_126.Progress = percent;
                }
                if (processNumber == 126)
                {
                    mainWindow.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_127.Progress = percent;
                }
                if (processNumber == 127)
                {
                    mainWindow.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_128.Progress = percent;
                }
                if (processNumber == 128)
                {
                    mainWindow.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_129.Progress = percent;
                }
                if (processNumber == 129)
                {
                    mainWindow.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_130.Progress = percent;
                }
                if (processNumber == 130)
                {
                    mainWindow.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_131.Progress = percent;
                }
                if (processNumber == 131)
                {
                    mainWindow.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_132.Progress = percent;
                }
                if (processNumber == 132)
                {
                    mainWindow.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_133.Progress = percent;
                }
                if (processNumber == 133)
                {
                    mainWindow.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_134.Progress = percent;
                }
                if (processNumber == 134)
                {
                    mainWindow.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_135.Progress = percent;
                }
                if (processNumber == 135)
                {
                    mainWindow.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_136.Progress = percent;
                }
                if (processNumber == 136)
                {
                    mainWindow.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_137.Progress = percent;
                }
                if (processNumber == 137)
                {
                    mainWindow.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_138.Progress = percent;
                }
                if (processNumber == 138)
                {
                    mainWindow.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_139.Progress = percent;
                }
                if (processNumber == 139)
                {
                    mainWindow.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_140.Progress = percent;
                }
                // Worked trace: processNumber 140 fails every earlier test, matches here, and sets
                // bar _141. If the same worker later reports 100, the same branch sets _141 to
                // 100.
                if (processNumber == 140)
                {
                    mainWindow.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_141.Progress = percent;
                }
                if (processNumber == 141)
                {
                    mainWindow.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_142.Progress = percent;
                }
                if (processNumber == 142)
                {
                    mainWindow.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_143.Progress = percent;
                }
                if (processNumber == 143)
                {
                    mainWindow.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_144.Progress = percent;
                }
                if (processNumber == 144)
                {
                    mainWindow.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_145.Progress = percent;
                }
                if (processNumber == 145)
                {
                    mainWindow.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_146.Progress = percent;
                }
                if (processNumber == 146)
                {
                    mainWindow.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_147.Progress = percent;
                }
                if (processNumber == 147)
                {
                    mainWindow.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_148.Progress = percent;
                }
                if (processNumber == 148)
                {
                    mainWindow.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_149.Progress = percent;
                }
                // Each branch writes only its own bar field. The shared state touched by every
                // call is the calibration_master_progress slot written at the top, and that write
                // is serialized because it happens on the UI thread.
                if (processNumber == 149)
                {
                    mainWindow.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_150.Progress = percent;
                }
                if (processNumber == 150)
                {
                    mainWindow.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_151.Progress = percent;
                }
                if (processNumber == 151)
                {
                    mainWindow.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_152.Progress = percent;
                }
                if (processNumber == 152)
                {
                    mainWindow.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_153.Progress = percent;
                }
                if (processNumber == 153)
                {
                    mainWindow.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_154.Progress = percent;
                }
                if (processNumber == 154)
                {
                    mainWindow.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_155.Progress = percent;
                }
                if (processNumber == 155)
                {
                    mainWindow.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_156.Progress = percent;
                }
                if (processNumber == 156)
                {
                    mainWindow.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_157.Progress = percent;
                }
                if (processNumber == 157)
                {
                    mainWindow.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_158.Progress = percent;
                }
                if (processNumber == 158)
                {
                    mainWindow.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_159.Progress = percent;
                }
                if (processNumber == 159)
                {
                    mainWindow.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_160.Progress = percent;
                }
                // Index 160 writes bar _161. Like every branch, this one depends on the main
                // window cast at the top having succeeded. If Application.Current.MainWindow is
                // not a MainWindow, the cast throws and no branch runs.
                if (processNumber == 160)
                {
                    mainWindow.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_161.Progress = percent;
                }
                if (processNumber == 161)
                {
                    mainWindow.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_162.Progress = percent;
                }
                if (processNumber == 162)
                {
                    mainWindow.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_163.Progress = percent;
                }
                if (processNumber == 163)
                {
                    mainWindow.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_164.Progress = percent;
                }
                if (processNumber == 164)
                {
                    mainWindow.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_165.Progress = percent;
                }
                if (processNumber == 165)
                {
                    mainWindow.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_166.Progress = percent;
                }
                if (processNumber == 166)
                {
                    mainWindow.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_167.Progress = percent;
                }
                if (processNumber == 167)
                {
                    mainWindow.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_168.Progress = percent;
                }
                if (processNumber == 168)
                {
                    mainWindow.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_169.Progress = percent;
                }
                if (processNumber == 169)
                {
                    mainWindow.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_170.Progress = percent;
                }
                if (processNumber == 170)
                {
                    mainWindow.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_171.Progress = percent;
                }
                if (processNumber == 171)
                {
                    mainWindow.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_172.Progress = percent;
                }
                if (processNumber == 172)
                {
                    mainWindow.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_173.Progress = percent;
                }
                if (processNumber == 173)
                {
                    mainWindow.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_174.Progress = percent;
                }
                if (processNumber == 174)
                {
                    mainWindow.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_175.Progress = percent;
                }
                if (processNumber == 175)
                {
                    mainWindow.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_176.Progress = percent;
                }
                if (processNumber == 176)
                {
                    mainWindow.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_177.Progress = percent;
                }
                if (processNumber == 177)
                {
                    mainWindow.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_178.Progress = percent;
                }
                if (processNumber == 178)
                {
                    mainWindow.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_179.Progress = percent;
                }
                if (processNumber == 179)
                {
                    mainWindow.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_180.Progress = percent;
                }
                // Index 180 writes bar _181. Percent is written to the control without conversion,
                // so the bar's own scale settings decide how the value is drawn.
                if (processNumber == 180)
                {
                    mainWindow.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_181.Progress = percent;
                }
                if (processNumber == 181)
                {
                    mainWindow.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_182.Progress = percent;
                }
                if (processNumber == 182)
                {
                    mainWindow.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_183.Progress = percent;
                }
                if (processNumber == 183)
                {
                    mainWindow.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_184.Progress = percent;
                }
                if (processNumber == 184)
                {
                    mainWindow.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_185.Progress = percent;
                }
                if (processNumber == 185)
                {
                    mainWindow.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_186.Progress = percent;
                }
                if (processNumber == 186)
                {
                    mainWindow.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_187.Progress = percent;
                }
                if (processNumber == 187)
                {
                    mainWindow.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_188.Progress = percent;
                }
                if (processNumber == 188)
                {
                    mainWindow.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_189.Progress = percent;
                }
                if (processNumber == 189)
                {
                    mainWindow.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_190.Progress = percent;
                }
                if (processNumber == 190)
                {
                    mainWindow.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_191.Progress = percent;
                }
                // Index 191 is the highest index handled here, and it writes bar _192. If the
                // collection has more slots, a larger index still updates its slot at the top but
                // matches no branch, so no bar changes and nothing reports the miss.
                if (processNumber == 191)
                {
                    mainWindow.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_192.Progress = percent;
                }
            });
        }
    }
}
