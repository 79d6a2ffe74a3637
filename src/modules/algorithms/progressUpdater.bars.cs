/*
 * Recolours 192 progress controls under
 * main_window.uiCalibration.uiCalibrationAutomatic.uiProgress, named ui_progress_process_01
 * through ui_progress_process_192, and can also reset them. The single static method runs its
 * whole body on the WPF dispatcher in three passes. First it paints every TrackColor grey. Next,
 * if is_calibration_auto is false, it sets every Progress to 0. Last, it paints the first
 * number_of_processes bars blue, taking that count from the current scenario's auto_cal_config.
 * The grey pass must come first because the blue pass only ever adds blue, and nothing is kept
 * between calls.
 */
using System;
using System.Windows;
using System.Windows.Media;

namespace SWATPlusToolbox.modules.algorithms
{
    partial class progressUpdater
    {
        /// <summary>
        /// Takes no arguments and returns nothing. Everything it needs comes from the application's
        /// main window and that window's current_project. It can be called from any thread, since
        /// the body is marshalled to the dispatcher, and it blocks the caller until all 192
        /// controls are updated. Repeating a call with the same count gives the same colours,
        /// because the grey pass overwrites whatever an earlier call left before blue is applied
        /// again. For example, a call with number_of_processes 8 followed by a call with 3 leaves
        /// only bars 01 to 03 blue.
        /// </summary>
        public static void bindProgressBars()
        {
            // Dispatcher.Invoke runs the lambda synchronously on the UI thread, which WPF requires
            // before TrackColor or Progress on these controls can be set from a worker thread.
            // Invoke waits for the lambda to finish, so the caller sees the updated bars as soon
            // as this call returns. An exception thrown inside the lambda, such as a failed cast
            // or a failed scenario lookup, is rethrown to the caller rather than lost on the UI
            // thread.
            Application.Current.Dispatcher.Invoke((Action)(() =>
            {
                // The code is already on the dispatcher thread here. WPF runs an Invoke issued
                // from its own dispatcher thread directly instead of queuing it, so this nested
                // call does not deadlock; it just hands back the main window. The cast to
                // MainWindow throws InvalidCastException if Application.Current.MainWindow is a
                // different window type. If the window is null, the cast gives null and the first
                // member access below throws NullReferenceException, which reaches the caller
                // through the outer Invoke.
                MainWindow main_window = (MainWindow)Application.Current.Dispatcher.Invoke((Func<MainWindow>)(() => (MainWindow)Application.Current.MainWindow)); 
                
                // ColorConverter.ConvertFromString parses the hex text and returns a boxed Color,
                // which is why the result is cast to Color before the brush is built. One brush
                // object is created per call, and the grey pass below hands that same object to
                // all 192 TrackColor properties.
                var progressGrey = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#d3d3d3"));
                // Second brush for the blue pass, parsed the same way as the grey one. It is
                // assigned only to bars whose number does not exceed number_of_processes, so with
                // a count of 0 it is built but never used.
                var progressBlue = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#d4e5f9"));

                // Grey pass: every one of the 192 bars gets the grey track first, whatever the
                // process count. This is what keeps the blue pass correct when the count shrinks.
                // Suppose an earlier call ran with 10 and this one runs with 4: without this pass,
                // bars 05 to 10 would stay blue, because the blue pass further down never paints
                // anything grey.
                main_window.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_01.TrackColor = progressGrey;
                // Bars are handled in ascending order from 01, but order inside this pass does not
                // matter. Every assignment uses the same brush and none depends on another, so
                // reordering or grouping them changes nothing visible.
                main_window.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_02.TrackColor = progressGrey;
                main_window.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_03.TrackColor = progressGrey;
                main_window.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_04.TrackColor = progressGrey;
                main_window.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_05.TrackColor = progressGrey;
                main_window.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_06.TrackColor = progressGrey;
                main_window.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_07.TrackColor = progressGrey;
                main_window.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_08.TrackColor = progressGrey;
                // Names 01 to 09 carry a leading zero. A bar's field name is its number padded to
                // at least two digits, so bar 9 is ui_progress_process_09, not
                // ui_progress_process_9. The reset block and the blue pass use the same spelling.
                main_window.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_09.TrackColor = progressGrey;
                // From 10 upwards the number fills two digits with no padding. This is the same
                // bar the blue pass colours once number_of_processes is 10 or more. With a count
                // of 9 it keeps the grey set here.
                main_window.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_10.TrackColor = progressGrey;
                main_window.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_11.TrackColor = progressGrey;
                main_window.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_12.TrackColor = progressGrey;
                main_window.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_13.TrackColor = progressGrey;
                main_window.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_14.TrackColor = progressGrey;
                main_window.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_15.TrackColor = progressGrey;
                main_window.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_16.TrackColor = progressGrey;
                // Bar 17 stays grey whenever number_of_processes is 16 or less, because the blue
                // pass tests bar k against k minus 1. With 16, bars 01 to 16 turn blue and this
                // one keeps its grey. With 17, its test of greater than 16 passes and it turns
                // blue.
                main_window.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_17.TrackColor = progressGrey;
                main_window.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_18.TrackColor = progressGrey;
                main_window.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_19.TrackColor = progressGrey;
                main_window.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_20.TrackColor = progressGrey;
                main_window.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_21.TrackColor = progressGrey;
                main_window.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_22.TrackColor = progressGrey;
                main_window.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_23.TrackColor = progressGrey;
                main_window.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_24.TrackColor = progressGrey;
                main_window.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_25.TrackColor = progressGrey;
                main_window.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_26.TrackColor = progressGrey;
                main_window.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_27.TrackColor = progressGrey;
                main_window.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_28.TrackColor = progressGrey;
                main_window.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_29.TrackColor = progressGrey;
                main_window.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_30.TrackColor = progressGrey;
                main_window.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_31.TrackColor = progressGrey;
                // Bar 32 keeps this grey only when the count is 31 or lower. At 32, its blue test
                // of greater than 31 is true, and the blue brush replaces the grey later in the
                // same dispatcher call, so no grey frame is left for this bar.
                main_window.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_32.TrackColor = progressGrey;
                main_window.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_33.TrackColor = progressGrey;
                main_window.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_34.TrackColor = progressGrey;
                main_window.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_35.TrackColor = progressGrey;
                main_window.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_36.TrackColor = progressGrey;
                main_window.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_37.TrackColor = progressGrey;
                main_window.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_38.TrackColor = progressGrey;
                main_window.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_39.TrackColor = progressGrey;
                main_window.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_40.TrackColor = progressGrey;
                main_window.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_41.TrackColor = progressGrey;
                main_window.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_42.TrackColor = progressGrey;
                main_window.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_43.TrackColor = progressGrey;
                main_window.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_44.TrackColor = progressGrey;
                main_window.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_45.TrackColor = progressGrey;
                main_window.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_46.TrackColor = progressGrey;
                main_window.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_47.TrackColor = progressGrey;
                // With number_of_processes 48, bar 48 turns blue later, while bar 49 on the next
                // assignment keeps this grey, since its blue test needs a count above 48. That
                // leaves 144 grey bars, 49 through 192.
                main_window.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_48.TrackColor = progressGrey;
                main_window.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_49.TrackColor = progressGrey;
                main_window.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_50.TrackColor = progressGrey;
                main_window.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_51.TrackColor = progressGrey;
                main_window.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_52.TrackColor = progressGrey;
                main_window.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_53.TrackColor = progressGrey;
                main_window.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_54.TrackColor = progressGrey;
                main_window.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_55.TrackColor = progressGrey;
                main_window.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_56.TrackColor = progressGrey;
                main_window.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_57.TrackColor = progressGrey;
                main_window.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_58.TrackColor = progressGrey;
                main_window.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_59.TrackColor = progressGrey;
                main_window.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_60.TrackColor = progressGrey;
                main_window.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_61.TrackColor = progressGrey;
                main_window.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_62.TrackColor = progressGrey;
                main_window.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_63.TrackColor = progressGrey;
                // Bar 64 marks one third of the 192 bars. A count of 64 leaves bars 65 to 192,
                // that is 128 bars, carrying only this grey when the method ends.
                main_window.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_64.TrackColor = progressGrey;
                main_window.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_65.TrackColor = progressGrey;
                main_window.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_66.TrackColor = progressGrey;
                main_window.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_67.TrackColor = progressGrey;
                main_window.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_68.TrackColor = progressGrey;
                main_window.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_69.TrackColor = progressGrey;
                main_window.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_70.TrackColor = progressGrey;
                main_window.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_71.TrackColor = progressGrey;
                main_window.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_72.TrackColor = progressGrey;
                main_window.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_73.TrackColor = progressGrey;
                main_window.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_74.TrackColor = progressGrey;
                main_window.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_75.TrackColor = progressGrey;
                main_window.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_76.TrackColor = progressGrey;
                main_window.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_77.TrackColor = progressGrey;
                main_window.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_78.TrackColor = progressGrey;
                main_window.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_79.TrackColor = progressGrey;
                // Any blue left on this bar by an earlier call is overwritten here. Bar 80 ends
                // blue only if the current count is 80 or more: with 79 it finishes grey, with 80
                // it finishes blue.
                main_window.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_80.TrackColor = progressGrey;
                main_window.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_81.TrackColor = progressGrey;
                main_window.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_82.TrackColor = progressGrey;
                main_window.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_83.TrackColor = progressGrey;
                main_window.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_84.TrackColor = progressGrey;
                main_window.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_85.TrackColor = progressGrey;
                main_window.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_86.TrackColor = progressGrey;
                main_window.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_87.TrackColor = progressGrey;
                main_window.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_88.TrackColor = progressGrey;
                main_window.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_89.TrackColor = progressGrey;
                main_window.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_90.TrackColor = progressGrey;
                main_window.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_91.TrackColor = progressGrey;
                main_window.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_92.TrackColor = progressGrey;
                main_window.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_93.TrackColor = progressGrey;
                main_window.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_94.TrackColor = progressGrey;
                main_window.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_95.TrackColor = progressGrey;
                main_window.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_96.TrackColor = progressGrey;
                main_window.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_97.TrackColor = progressGrey;
                main_window.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_98.TrackColor = progressGrey;
                // Bar 99 is the last name with a two-digit suffix. A count of exactly 99 makes
                // this the last blue bar and leaves bars 100 to 192, 93 bars, grey.
                main_window.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_99.TrackColor = progressGrey;
                // From bar 100 the suffix has three digits with no padding, so the field after
                // ui_progress_process_99 is ui_progress_process_100. The same spelling holds
                // through 192 in all three passes.
                main_window.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_100.TrackColor = progressGrey;
                main_window.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_101.TrackColor = progressGrey;
                main_window.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_102.TrackColor = progressGrey;
                main_window.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_103.TrackColor = progressGrey;
                main_window.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_104.TrackColor = progressGrey;
                main_window.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_105.TrackColor = progressGrey;
                main_window.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_106.TrackColor = progressGrey;
                main_window.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_107.TrackColor = progressGrey;
                main_window.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_108.TrackColor = progressGrey;
                main_window.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_109.TrackColor = progressGrey;
                main_window.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_110.TrackColor = progressGrey;
                main_window.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_111.TrackColor = progressGrey;
                // With a count of 112, bars 113 to 192 stay grey, which is 80 bars. This bar,
                // number 112, is the last of the blue run in that case.
                main_window.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_112.TrackColor = progressGrey;
                main_window.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_113.TrackColor = progressGrey;
                main_window.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_114.TrackColor = progressGrey;
                main_window.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_115.TrackColor = progressGrey;
                main_window.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_116.TrackColor = progressGrey;
                main_window.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_117.TrackColor = progressGrey;
                main_window.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_118.TrackColor = progressGrey;
                main_window.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_119.TrackColor = progressGrey;
                main_window.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_120.TrackColor = progressGrey;
                main_window.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_121.TrackColor = progressGrey;
                main_window.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_122.TrackColor = progressGrey;
                main_window.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_123.TrackColor = progressGrey;
                main_window.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_124.TrackColor = progressGrey;
                main_window.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_125.TrackColor = progressGrey;
                main_window.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_126.TrackColor = progressGrey;
                main_window.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_127.TrackColor = progressGrey;
                // Bar 128 stays grey for any count up to 127. A count of 127 turns bars 01 to 127
                // blue and leaves 128 to 192, 65 bars, with only this grey.
                main_window.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_128.TrackColor = progressGrey;
                main_window.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_129.TrackColor = progressGrey;
                main_window.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_130.TrackColor = progressGrey;
                main_window.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_131.TrackColor = progressGrey;
                main_window.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_132.TrackColor = progressGrey;
                main_window.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_133.TrackColor = progressGrey;
                main_window.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_134.TrackColor = progressGrey;
                main_window.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_135.TrackColor = progressGrey;
                main_window.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_136.TrackColor = progressGrey;
                main_window.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_137.TrackColor = progressGrey;
                main_window.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_138.TrackColor = progressGrey;
                main_window.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_139.TrackColor = progressGrey;
                main_window.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_140.TrackColor = progressGrey;
                main_window.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_141.TrackColor = progressGrey;
                main_window.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_142.TrackColor = progressGrey;
                main_window.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_143.TrackColor = progressGrey;
                // Three quarters of the bars lie at or below bar 144. A count of 144 turns bars 01
                // to 144 blue and leaves the last 48 grey.
                main_window.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_144.TrackColor = progressGrey;
                main_window.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_145.TrackColor = progressGrey;
                main_window.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_146.TrackColor = progressGrey;
                main_window.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_147.TrackColor = progressGrey;
                main_window.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_148.TrackColor = progressGrey;
                main_window.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_149.TrackColor = progressGrey;
                main_window.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_150.TrackColor = progressGrey;
                main_window.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_151.TrackColor = progressGrey;
                main_window.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_152.TrackColor = progressGrey;
                main_window.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_153.TrackColor = progressGrey;
                main_window.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_154.TrackColor = progressGrey;
                main_window.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_155.TrackColor = progressGrey;
                main_window.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_156.TrackColor = progressGrey;
                main_window.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_157.TrackColor = progressGrey;
                main_window.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_158.TrackColor = progressGrey;
                main_window.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_159.TrackColor = progressGrey;
                // Bar 160 needs a count of at least 160 to lose this grey. A count of 159 leaves
                // it and the 32 bars after it, 33 in all, grey.
                main_window.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_160.TrackColor = progressGrey;
                main_window.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_161.TrackColor = progressGrey;
                main_window.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_162.TrackColor = progressGrey;
                main_window.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_163.TrackColor = progressGrey;
                main_window.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_164.TrackColor = progressGrey;
                main_window.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_165.TrackColor = progressGrey;
                main_window.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_166.TrackColor = progressGrey;
                main_window.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_167.TrackColor = progressGrey;
                main_window.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_168.TrackColor = progressGrey;
                main_window.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_169.TrackColor = progressGrey;
                main_window.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_170.TrackColor = progressGrey;
                main_window.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_171.TrackColor = progressGrey;
                main_window.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_172.TrackColor = progressGrey;
                main_window.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_173.TrackColor = progressGrey;
                main_window.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_174.TrackColor = progressGrey;
                main_window.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_175.TrackColor = progressGrey;
                // A count of 176 turns bars 01 to 176 blue, leaving only the final 16 bars, 177 to
                // 192, with this grey after the method ends.
                main_window.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_176.TrackColor = progressGrey;
                main_window.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_177.TrackColor = progressGrey;
                main_window.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_178.TrackColor = progressGrey;
                main_window.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_179.TrackColor = progressGrey;
                main_window.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_180.TrackColor = progressGrey;
                main_window.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_181.TrackColor = progressGrey;
                main_window.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_182.TrackColor = progressGrey;
                main_window.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_183.TrackColor = progressGrey;
                main_window.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_184.TrackColor = progressGrey;
                main_window.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_185.TrackColor = progressGrey;
                main_window.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_186.TrackColor = progressGrey;
                main_window.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_187.TrackColor = progressGrey;
                main_window.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_188.TrackColor = progressGrey;
                main_window.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_189.TrackColor = progressGrey;
                main_window.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_190.TrackColor = progressGrey;
                // Bar 191 ends grey only if the count is 190 or less. With exactly 191, it turns
                // blue and bar 192 is the single bar left grey.
                main_window.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_191.TrackColor = progressGrey;
                // Last control in the grey pass. After it, all 192 bars have the grey track, the
                // starting state the reset and blue passes build on. A count of 0 or below ends
                // the method with every bar in exactly this colour.
                main_window.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_192.TrackColor = progressGrey;

                // The Progress reset runs only when is_calibration_auto is false. When it is true,
                // every bar keeps its current Progress, including bars that the blue pass leaves
                // grey. This block touches Progress only and never TrackColor, so sitting between
                // the grey and blue passes does not affect colours. It resets all 192 bars, not
                // just the first number_of_processes.
                if (main_window.is_calibration_auto == false)
                {
                    // Progress is set to 0 on each bar in the same ascending order as the grey
                    // pass. With is_calibration_auto false, a bar that showed partial progress
                    // before this call shows 0 afterwards, whether or not it turns blue.
                    main_window.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_01.Progress = 0;
                    main_window.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_02.Progress = 0;
                    main_window.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_03.Progress = 0;
                    main_window.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_04.Progress = 0;
                    main_window.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_05.Progress = 0;
                    main_window.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_06.Progress = 0;
                    main_window.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_07.Progress = 0;
                    main_window.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_08.Progress = 0;
                    // Bar 09 is zeroed like the others. The zero applies to every bar whatever
                    // number_of_processes is, so with 3 processes, bars 04 to 192 are zeroed too,
                    // not only 01 to 03.
                    main_window.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_09.Progress = 0;
                    // Bar 10 uses the unpadded two-digit name, matching its entries in the grey
                    // and blue passes.
                    main_window.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_10.Progress = 0;
                    main_window.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_11.Progress = 0;
                    main_window.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_12.Progress = 0;
                    main_window.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_13.Progress = 0;
                    main_window.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_14.Progress = 0;
                    main_window.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_15.Progress = 0;
                    main_window.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_16.Progress = 0;
                    main_window.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_17.Progress = 0;
                    main_window.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_18.Progress = 0;
                    main_window.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_19.Progress = 0;
                    main_window.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_20.Progress = 0;
                    main_window.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_21.Progress = 0;
                    main_window.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_22.Progress = 0;
                    main_window.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_23.Progress = 0;
                    main_window.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_24.Progress = 0;
                    main_window.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_25.Progress = 0;
                    main_window.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_26.Progress = 0;
                    main_window.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_27.Progress = 0;
                    main_window.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_28.Progress = 0;
                    main_window.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_29.Progress = 0;
                    main_window.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_30.Progress = 0;
                    main_window.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_31.Progress = 0;
                    // Bar 32 is zeroed here even when the count is below 32 and it stays grey. In
                    // that case it ends as a grey bar at Progress 0.
                    main_window.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_32.Progress = 0;
                    main_window.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_33.Progress = 0;
                    main_window.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_34.Progress = 0;
                    main_window.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_35.Progress = 0;
                    main_window.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_36.Progress = 0;
                    main_window.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_37.Progress = 0;
                    main_window.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_38.Progress = 0;
                    main_window.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_39.Progress = 0;
                    main_window.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_40.Progress = 0;
                    main_window.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_41.Progress = 0;
                    main_window.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_42.Progress = 0;
                    main_window.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_43.Progress = 0;
                    main_window.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_44.Progress = 0;
                    main_window.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_45.Progress = 0;
                    main_window.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_46.Progress = 0;
                    main_window.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_47.Progress = 0;
                    main_window.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_48.Progress = 0;
                    main_window.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_49.Progress = 0;
                    main_window.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_50.Progress = 0;
                    main_window.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_51.Progress = 0;
                    main_window.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_52.Progress = 0;
                    main_window.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_53.Progress = 0;
                    main_window.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_54.Progress = 0;
                    main_window.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_55.Progress = 0;
                    main_window.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_56.Progress = 0;
                    main_window.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_57.Progress = 0;
                    main_window.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_58.Progress = 0;
                    main_window.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_59.Progress = 0;
                    main_window.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_60.Progress = 0;
                    main_window.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_61.Progress = 0;
                    main_window.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_62.Progress = 0;
                    main_window.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_63.Progress = 0;
                    // With is_calibration_auto true this block is skipped entirely. Bar 64, for
                    // example, then keeps whatever Progress it showed before the call, while its
                    // colour still follows the grey and blue passes.
                    main_window.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_64.Progress = 0;
                    main_window.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_65.Progress = 0;
                    main_window.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_66.Progress = 0;
                    main_window.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_67.Progress = 0;
                    main_window.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_68.Progress = 0;
                    main_window.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_69.Progress = 0;
                    main_window.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_70.Progress = 0;
                    main_window.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_71.Progress = 0;
                    main_window.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_72.Progress = 0;
                    main_window.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_73.Progress = 0;
                    main_window.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_74.Progress = 0;
                    main_window.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_75.Progress = 0;
                    main_window.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_76.Progress = 0;
                    main_window.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_77.Progress = 0;
                    main_window.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_78.Progress = 0;
                    main_window.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_79.Progress = 0;
                    main_window.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_80.Progress = 0;
                    main_window.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_81.Progress = 0;
                    main_window.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_82.Progress = 0;
                    main_window.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_83.Progress = 0;
                    main_window.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_84.Progress = 0;
                    main_window.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_85.Progress = 0;
                    main_window.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_86.Progress = 0;
                    main_window.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_87.Progress = 0;
                    main_window.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_88.Progress = 0;
                    main_window.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_89.Progress = 0;
                    main_window.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_90.Progress = 0;
                    main_window.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_91.Progress = 0;
                    main_window.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_92.Progress = 0;
                    main_window.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_93.Progress = 0;
                    main_window.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_94.Progress = 0;
                    main_window.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_95.Progress = 0;
                    main_window.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_96.Progress = 0;
                    main_window.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_97.Progress = 0;
                    main_window.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_98.Progress = 0;
                    // Bar 99 is the last two-digit name in the reset block.
                    main_window.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_99.Progress = 0;
                    // Bar 100 starts the three-digit names in the reset block. Every bar from here
                    // to 192 is zeroed as well when the condition holds.
                    main_window.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_100.Progress = 0;
                    main_window.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_101.Progress = 0;
                    main_window.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_102.Progress = 0;
                    main_window.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_103.Progress = 0;
                    main_window.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_104.Progress = 0;
                    main_window.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_105.Progress = 0;
                    main_window.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_106.Progress = 0;
                    main_window.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_107.Progress = 0;
                    main_window.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_108.Progress = 0;
                    main_window.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_109.Progress = 0;
                    main_window.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_110.Progress = 0;
                    main_window.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_111.Progress = 0;
                    main_window.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_112.Progress = 0;
                    main_window.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_113.Progress = 0;
                    main_window.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_114.Progress = 0;
                    main_window.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_115.Progress = 0;
                    main_window.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_116.Progress = 0;
                    main_window.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_117.Progress = 0;
                    main_window.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_118.Progress = 0;
                    main_window.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_119.Progress = 0;
                    main_window.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_120.Progress = 0;
                    main_window.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_121.Progress = 0;
                    main_window.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_122.Progress = 0;
                    main_window.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_123.Progress = 0;
                    main_window.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_124.Progress = 0;
                    main_window.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_125.Progress = 0;
                    main_window.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_126.Progress = 0;
                    main_window.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_127.Progress = 0;
                    // A grey bar at 128 with a count of 100 still gets Progress 0 here. Colour and
                    // progress are set independently: one depends on the count, the other only on
                    // is_calibration_auto.
                    main_window.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_128.Progress = 0;
                    main_window.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_129.Progress = 0;
                    main_window.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_130.Progress = 0;
                    main_window.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_131.Progress = 0;
                    main_window.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_132.Progress = 0;
                    main_window.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_133.Progress = 0;
                    main_window.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_134.Progress = 0;
                    main_window.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_135.Progress = 0;
                    main_window.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_136.Progress = 0;
                    main_window.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_137.Progress = 0;
                    main_window.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_138.Progress = 0;
                    main_window.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_139.Progress = 0;
                    main_window.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_140.Progress = 0;
                    main_window.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_141.Progress = 0;
                    main_window.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_142.Progress = 0;
                    main_window.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_143.Progress = 0;
                    main_window.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_144.Progress = 0;
                    main_window.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_145.Progress = 0;
                    main_window.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_146.Progress = 0;
                    main_window.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_147.Progress = 0;
                    main_window.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_148.Progress = 0;
                    main_window.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_149.Progress = 0;
                    main_window.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_150.Progress = 0;
                    main_window.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_151.Progress = 0;
                    main_window.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_152.Progress = 0;
                    main_window.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_153.Progress = 0;
                    main_window.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_154.Progress = 0;
                    main_window.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_155.Progress = 0;
                    main_window.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_156.Progress = 0;
                    main_window.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_157.Progress = 0;
                    main_window.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_158.Progress = 0;
                    main_window.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_159.Progress = 0;
                    // Bar 160 is zeroed under the same single condition as all the others. There
                    // is no per-bar test inside this block.
                    main_window.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_160.Progress = 0;
                    main_window.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_161.Progress = 0;
                    main_window.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_162.Progress = 0;
                    main_window.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_163.Progress = 0;
                    main_window.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_164.Progress = 0;
                    main_window.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_165.Progress = 0;
                    main_window.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_166.Progress = 0;
                    main_window.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_167.Progress = 0;
                    main_window.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_168.Progress = 0;
                    main_window.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_169.Progress = 0;
                    main_window.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_170.Progress = 0;
                    main_window.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_171.Progress = 0;
                    main_window.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_172.Progress = 0;
                    main_window.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_173.Progress = 0;
                    main_window.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_174.Progress = 0;
                    main_window.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_175.Progress = 0;
                    main_window.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_176.Progress = 0;
                    main_window.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_177.Progress = 0;
                    main_window.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_178.Progress = 0;
                    main_window.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_179.Progress = 0;
                    main_window.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_180.Progress = 0;
                    main_window.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_181.Progress = 0;
                    main_window.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_182.Progress = 0;
                    main_window.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_183.Progress = 0;
                    main_window.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_184.Progress = 0;
                    main_window.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_185.Progress = 0;
                    main_window.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_186.Progress = 0;
                    main_window.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_187.Progress = 0;
                    main_window.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_188.Progress = 0;
                    main_window.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_189.Progress = 0;
                    main_window.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_190.Progress = 0;
                    // Bar 191, like every bar, has its Progress set to 0 exactly once per call
                    // when the block runs.
                    main_window.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_191.Progress = 0;
                    // Final reset. When is_calibration_auto is false, all 192 Progress values are
                    // 0 from here on, and the blue pass below changes none of them.
                    main_window.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_192.Progress = 0;
                }

                // Blue pass: bar k gets the blue brush when number_of_processes is greater than k
                // minus 1, that is, at least k, so the blue bars are 01 through
                // number_of_processes. With 5: the tests greater than 0 through greater than 4
                // succeed for bars 01 to 05, greater than 5 fails for bar 06, and bars 06 to 192
                // keep their grey. A count of 0 or below colours nothing, and any count above 192
                // colours all 192, since there is no bar 193.
                if (main_window.current_project.scenario[main_window.current_project.current_scenario].auto_cal_config.number_of_processes > 0)
                {
                    // Bar 01 turns blue for any count of 1 or more. With exactly one process, it
                    // is the only blue bar.
                    main_window.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_01.TrackColor = progressBlue;
                }
                // Each test re-reads the count through the same chain:
                // main_window.current_project, the scenario at current_scenario, then
                // auto_cal_config. The tests are separate ifs with no else and no early exit, so
                // all 192 are evaluated even when the very first one fails.
                if (main_window.current_project.scenario[main_window.current_project.current_scenario].auto_cal_config.number_of_processes > 1)
                {
                    // Bar 02 needs a count of at least 2. With 1, the test greater than 1 fails
                    // and this bar keeps the grey from the first pass.
                    main_window.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_02.TrackColor = progressBlue;
                }
                // Bar 03 is tested against 2. A count of 2 therefore gives two blue bars, 01 and
                // 02, and bar 03 stays grey.
                if (main_window.current_project.scenario[main_window.current_project.current_scenario].auto_cal_config.number_of_processes > 2)
                {
                    main_window.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_03.TrackColor = progressBlue;
                }
                if (main_window.current_project.scenario[main_window.current_project.current_scenario].auto_cal_config.number_of_processes > 3)
                {
                    main_window.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_04.TrackColor = progressBlue;
                }
                if (main_window.current_project.scenario[main_window.current_project.current_scenario].auto_cal_config.number_of_processes > 4)
                {
                    main_window.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_05.TrackColor = progressBlue;
                }
                if (main_window.current_project.scenario[main_window.current_project.current_scenario].auto_cal_config.number_of_processes > 5)
                {
                    main_window.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_06.TrackColor = progressBlue;
                }
                if (main_window.current_project.scenario[main_window.current_project.current_scenario].auto_cal_config.number_of_processes > 6)
                {
                    main_window.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_07.TrackColor = progressBlue;
                }
                // Each test reads the count on its own. The blue bars form one unbroken run from
                // bar 01 only while the value stays the same across all 192 reads. With 8
                // throughout, this test for bar 08, greater than 7, passes and bar 09's fails.
                if (main_window.current_project.scenario[main_window.current_project.current_scenario].auto_cal_config.number_of_processes > 7)
                {
                    main_window.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_08.TrackColor = progressBlue;
                }
                if (main_window.current_project.scenario[main_window.current_project.current_scenario].auto_cal_config.number_of_processes > 8)
                {
                    main_window.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_09.TrackColor = progressBlue;
                }
                // The threshold is one less than the bar's number throughout this pass. Bar 10 is
                // tested against 9, so 10 processes colour bars 01 to 10, while 9 leave bar 10
                // grey.
                if (main_window.current_project.scenario[main_window.current_project.current_scenario].auto_cal_config.number_of_processes > 9)
                {
                    main_window.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_10.TrackColor = progressBlue;
                }
                if (main_window.current_project.scenario[main_window.current_project.current_scenario].auto_cal_config.number_of_processes > 10)
                {
                    main_window.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_11.TrackColor = progressBlue;
                }
                if (main_window.current_project.scenario[main_window.current_project.current_scenario].auto_cal_config.number_of_processes > 11)
                {
                    main_window.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_12.TrackColor = progressBlue;
                }
                if (main_window.current_project.scenario[main_window.current_project.current_scenario].auto_cal_config.number_of_processes > 12)
                {
                    main_window.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_13.TrackColor = progressBlue;
                }
                if (main_window.current_project.scenario[main_window.current_project.current_scenario].auto_cal_config.number_of_processes > 13)
                {
                    main_window.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_14.TrackColor = progressBlue;
                }
                if (main_window.current_project.scenario[main_window.current_project.current_scenario].auto_cal_config.number_of_processes > 14)
                {
                    main_window.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_15.TrackColor = progressBlue;
                }
                if (main_window.current_project.scenario[main_window.current_project.current_scenario].auto_cal_config.number_of_processes > 15)
                {
                    main_window.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_16.TrackColor = progressBlue;
                }
                // Bar 17 is tested against 16. A count of 16 gives 16 blue and 176 grey bars,
                // while 17 moves this bar into the blue run.
                if (main_window.current_project.scenario[main_window.current_project.current_scenario].auto_cal_config.number_of_processes > 16)
                {
                    main_window.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_17.TrackColor = progressBlue;
                }
                if (main_window.current_project.scenario[main_window.current_project.current_scenario].auto_cal_config.number_of_processes > 17)
                {
                    main_window.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_18.TrackColor = progressBlue;
                }
                if (main_window.current_project.scenario[main_window.current_project.current_scenario].auto_cal_config.number_of_processes > 18)
                {
                    main_window.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_19.TrackColor = progressBlue;
                }
                if (main_window.current_project.scenario[main_window.current_project.current_scenario].auto_cal_config.number_of_processes > 19)
                {
                    main_window.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_20.TrackColor = progressBlue;
                }
                if (main_window.current_project.scenario[main_window.current_project.current_scenario].auto_cal_config.number_of_processes > 20)
                {
                    main_window.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_21.TrackColor = progressBlue;
                }
                if (main_window.current_project.scenario[main_window.current_project.current_scenario].auto_cal_config.number_of_processes > 21)
                {
                    main_window.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_22.TrackColor = progressBlue;
                }
                if (main_window.current_project.scenario[main_window.current_project.current_scenario].auto_cal_config.number_of_processes > 22)
                {
                    main_window.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_23.TrackColor = progressBlue;
                }
                // With a count of 24, this is the last test that passes. Bar 25's test, greater
                // than 24, fails, leaving 168 grey bars after it.
                if (main_window.current_project.scenario[main_window.current_project.current_scenario].auto_cal_config.number_of_processes > 23)
                {
                    main_window.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_24.TrackColor = progressBlue;
                }
                if (main_window.current_project.scenario[main_window.current_project.current_scenario].auto_cal_config.number_of_processes > 24)
                {
                    main_window.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_25.TrackColor = progressBlue;
                }
                if (main_window.current_project.scenario[main_window.current_project.current_scenario].auto_cal_config.number_of_processes > 25)
                {
                    main_window.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_26.TrackColor = progressBlue;
                }
                if (main_window.current_project.scenario[main_window.current_project.current_scenario].auto_cal_config.number_of_processes > 26)
                {
                    main_window.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_27.TrackColor = progressBlue;
                }
                if (main_window.current_project.scenario[main_window.current_project.current_scenario].auto_cal_config.number_of_processes > 27)
                {
                    main_window.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_28.TrackColor = progressBlue;
                }
                if (main_window.current_project.scenario[main_window.current_project.current_scenario].auto_cal_config.number_of_processes > 28)
                {
                    main_window.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_29.TrackColor = progressBlue;
                }
                if (main_window.current_project.scenario[main_window.current_project.current_scenario].auto_cal_config.number_of_processes > 29)
                {
                    main_window.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_30.TrackColor = progressBlue;
                }
                if (main_window.current_project.scenario[main_window.current_project.current_scenario].auto_cal_config.number_of_processes > 30)
                {
                    main_window.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_31.TrackColor = progressBlue;
                }
                // Bar 32 is blue for counts from 32 upwards. Its earlier grey and any reset
                // Progress stay under the blue track colour, since this pass sets only TrackColor.
                if (main_window.current_project.scenario[main_window.current_project.current_scenario].auto_cal_config.number_of_processes > 31)
                {
                    main_window.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_32.TrackColor = progressBlue;
                }
                if (main_window.current_project.scenario[main_window.current_project.current_scenario].auto_cal_config.number_of_processes > 32)
                {
                    main_window.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_33.TrackColor = progressBlue;
                }
                if (main_window.current_project.scenario[main_window.current_project.current_scenario].auto_cal_config.number_of_processes > 33)
                {
                    main_window.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_34.TrackColor = progressBlue;
                }
                if (main_window.current_project.scenario[main_window.current_project.current_scenario].auto_cal_config.number_of_processes > 34)
                {
                    main_window.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_35.TrackColor = progressBlue;
                }
                if (main_window.current_project.scenario[main_window.current_project.current_scenario].auto_cal_config.number_of_processes > 35)
                {
                    main_window.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_36.TrackColor = progressBlue;
                }
                if (main_window.current_project.scenario[main_window.current_project.current_scenario].auto_cal_config.number_of_processes > 36)
                {
                    main_window.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_37.TrackColor = progressBlue;
                }
                if (main_window.current_project.scenario[main_window.current_project.current_scenario].auto_cal_config.number_of_processes > 37)
                {
                    main_window.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_38.TrackColor = progressBlue;
                }
                if (main_window.current_project.scenario[main_window.current_project.current_scenario].auto_cal_config.number_of_processes > 38)
                {
                    main_window.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_39.TrackColor = progressBlue;
                }
                // A count of 40 makes this the last blue bar. The remaining 152 tests still run
                // but each one fails, so bars 41 to 192 keep their grey.
                if (main_window.current_project.scenario[main_window.current_project.current_scenario].auto_cal_config.number_of_processes > 39)
                {
                    main_window.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_40.TrackColor = progressBlue;
                }
                if (main_window.current_project.scenario[main_window.current_project.current_scenario].auto_cal_config.number_of_processes > 40)
                {
                    main_window.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_41.TrackColor = progressBlue;
                }
                if (main_window.current_project.scenario[main_window.current_project.current_scenario].auto_cal_config.number_of_processes > 41)
                {
                    main_window.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_42.TrackColor = progressBlue;
                }
                if (main_window.current_project.scenario[main_window.current_project.current_scenario].auto_cal_config.number_of_processes > 42)
                {
                    main_window.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_43.TrackColor = progressBlue;
                }
                if (main_window.current_project.scenario[main_window.current_project.current_scenario].auto_cal_config.number_of_processes > 43)
                {
                    main_window.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_44.TrackColor = progressBlue;
                }
                if (main_window.current_project.scenario[main_window.current_project.current_scenario].auto_cal_config.number_of_processes > 44)
                {
                    main_window.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_45.TrackColor = progressBlue;
                }
                if (main_window.current_project.scenario[main_window.current_project.current_scenario].auto_cal_config.number_of_processes > 45)
                {
                    main_window.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_46.TrackColor = progressBlue;
                }
                if (main_window.current_project.scenario[main_window.current_project.current_scenario].auto_cal_config.number_of_processes > 46)
                {
                    main_window.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_47.TrackColor = progressBlue;
                }
                // Bar 48 is tested against 47. With 47 processes, it keeps its grey and is the
                // first grey bar after a blue run of 47.
                if (main_window.current_project.scenario[main_window.current_project.current_scenario].auto_cal_config.number_of_processes > 47)
                {
                    main_window.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_48.TrackColor = progressBlue;
                }
                if (main_window.current_project.scenario[main_window.current_project.current_scenario].auto_cal_config.number_of_processes > 48)
                {
                    main_window.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_49.TrackColor = progressBlue;
                }
                if (main_window.current_project.scenario[main_window.current_project.current_scenario].auto_cal_config.number_of_processes > 49)
                {
                    main_window.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_50.TrackColor = progressBlue;
                }
                if (main_window.current_project.scenario[main_window.current_project.current_scenario].auto_cal_config.number_of_processes > 50)
                {
                    main_window.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_51.TrackColor = progressBlue;
                }
                if (main_window.current_project.scenario[main_window.current_project.current_scenario].auto_cal_config.number_of_processes > 51)
                {
                    main_window.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_52.TrackColor = progressBlue;
                }
                if (main_window.current_project.scenario[main_window.current_project.current_scenario].auto_cal_config.number_of_processes > 52)
                {
                    main_window.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_53.TrackColor = progressBlue;
                }
                if (main_window.current_project.scenario[main_window.current_project.current_scenario].auto_cal_config.number_of_processes > 53)
                {
                    main_window.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_54.TrackColor = progressBlue;
                }
                if (main_window.current_project.scenario[main_window.current_project.current_scenario].auto_cal_config.number_of_processes > 54)
                {
                    main_window.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_55.TrackColor = progressBlue;
                }
                // Bar 56 turns blue for a count of 56 or more. A count of 55 ends the blue run at
                // the bar before this one.
                if (main_window.current_project.scenario[main_window.current_project.current_scenario].auto_cal_config.number_of_processes > 55)
                {
                    main_window.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_56.TrackColor = progressBlue;
                }
                if (main_window.current_project.scenario[main_window.current_project.current_scenario].auto_cal_config.number_of_processes > 56)
                {
                    main_window.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_57.TrackColor = progressBlue;
                }
                if (main_window.current_project.scenario[main_window.current_project.current_scenario].auto_cal_config.number_of_processes > 57)
                {
                    main_window.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_58.TrackColor = progressBlue;
                }
                if (main_window.current_project.scenario[main_window.current_project.current_scenario].auto_cal_config.number_of_processes > 58)
                {
                    main_window.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_59.TrackColor = progressBlue;
                }
                if (main_window.current_project.scenario[main_window.current_project.current_scenario].auto_cal_config.number_of_processes > 59)
                {
                    main_window.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_60.TrackColor = progressBlue;
                }
                if (main_window.current_project.scenario[main_window.current_project.current_scenario].auto_cal_config.number_of_processes > 60)
                {
                    main_window.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_61.TrackColor = progressBlue;
                }
                if (main_window.current_project.scenario[main_window.current_project.current_scenario].auto_cal_config.number_of_processes > 61)
                {
                    main_window.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_62.TrackColor = progressBlue;
                }
                if (main_window.current_project.scenario[main_window.current_project.current_scenario].auto_cal_config.number_of_processes > 62)
                {
                    main_window.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_63.TrackColor = progressBlue;
                }
                // Bar 64 marks one third of the bars. A count of 64 gives 64 blue and 128 grey,
                // matching the split left by the grey pass.
                if (main_window.current_project.scenario[main_window.current_project.current_scenario].auto_cal_config.number_of_processes > 63)
                {
                    main_window.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_64.TrackColor = progressBlue;
                }
                if (main_window.current_project.scenario[main_window.current_project.current_scenario].auto_cal_config.number_of_processes > 64)
                {
                    main_window.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_65.TrackColor = progressBlue;
                }
                if (main_window.current_project.scenario[main_window.current_project.current_scenario].auto_cal_config.number_of_processes > 65)
                {
                    main_window.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_66.TrackColor = progressBlue;
                }
                if (main_window.current_project.scenario[main_window.current_project.current_scenario].auto_cal_config.number_of_processes > 66)
                {
                    main_window.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_67.TrackColor = progressBlue;
                }
                if (main_window.current_project.scenario[main_window.current_project.current_scenario].auto_cal_config.number_of_processes > 67)
                {
                    main_window.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_68.TrackColor = progressBlue;
                }
                if (main_window.current_project.scenario[main_window.current_project.current_scenario].auto_cal_config.number_of_processes > 68)
                {
                    main_window.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_69.TrackColor = progressBlue;
                }
                if (main_window.current_project.scenario[main_window.current_project.current_scenario].auto_cal_config.number_of_processes > 69)
                {
                    main_window.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_70.TrackColor = progressBlue;
                }
                if (main_window.current_project.scenario[main_window.current_project.current_scenario].auto_cal_config.number_of_processes > 70)
                {
                    main_window.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_71.TrackColor = progressBlue;
                }
                // Bar 72 is tested against 71. A count of 72 ends the blue run here, and bar 73's
                // test fails.
                if (main_window.current_project.scenario[main_window.current_project.current_scenario].auto_cal_config.number_of_processes > 71)
                {
                    main_window.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_72.TrackColor = progressBlue;
                }
                if (main_window.current_project.scenario[main_window.current_project.current_scenario].auto_cal_config.number_of_processes > 72)
                {
                    main_window.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_73.TrackColor = progressBlue;
                }
                if (main_window.current_project.scenario[main_window.current_project.current_scenario].auto_cal_config.number_of_processes > 73)
                {
                    main_window.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_74.TrackColor = progressBlue;
                }
                if (main_window.current_project.scenario[main_window.current_project.current_scenario].auto_cal_config.number_of_processes > 74)
                {
                    main_window.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_75.TrackColor = progressBlue;
                }
                if (main_window.current_project.scenario[main_window.current_project.current_scenario].auto_cal_config.number_of_processes > 75)
                {
                    main_window.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_76.TrackColor = progressBlue;
                }
                if (main_window.current_project.scenario[main_window.current_project.current_scenario].auto_cal_config.number_of_processes > 76)
                {
                    main_window.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_77.TrackColor = progressBlue;
                }
                if (main_window.current_project.scenario[main_window.current_project.current_scenario].auto_cal_config.number_of_processes > 77)
                {
                    main_window.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_78.TrackColor = progressBlue;
                }
                if (main_window.current_project.scenario[main_window.current_project.current_scenario].auto_cal_config.number_of_processes > 78)
                {
                    main_window.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_79.TrackColor = progressBlue;
                }
                // When is_calibration_auto is true, bar 80 may be grey from this pass yet still
                // show the Progress it had before the call, because neither this pass nor the
                // skipped reset touched it. With a count of 60, for instance, bar 80 is grey but
                // keeps that value.
                if (main_window.current_project.scenario[main_window.current_project.current_scenario].auto_cal_config.number_of_processes > 79)
                {
                    main_window.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_80.TrackColor = progressBlue;
                }
                if (main_window.current_project.scenario[main_window.current_project.current_scenario].auto_cal_config.number_of_processes > 80)
                {
                    main_window.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_81.TrackColor = progressBlue;
                }
                if (main_window.current_project.scenario[main_window.current_project.current_scenario].auto_cal_config.number_of_processes > 81)
                {
                    main_window.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_82.TrackColor = progressBlue;
                }
                if (main_window.current_project.scenario[main_window.current_project.current_scenario].auto_cal_config.number_of_processes > 82)
                {
                    main_window.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_83.TrackColor = progressBlue;
                }
                if (main_window.current_project.scenario[main_window.current_project.current_scenario].auto_cal_config.number_of_processes > 83)
                {
                    main_window.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_84.TrackColor = progressBlue;
                }
                if (main_window.current_project.scenario[main_window.current_project.current_scenario].auto_cal_config.number_of_processes > 84)
                {
                    main_window.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_85.TrackColor = progressBlue;
                }
                if (main_window.current_project.scenario[main_window.current_project.current_scenario].auto_cal_config.number_of_processes > 85)
                {
                    main_window.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_86.TrackColor = progressBlue;
                }
                if (main_window.current_project.scenario[main_window.current_project.current_scenario].auto_cal_config.number_of_processes > 86)
                {
                    main_window.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_87.TrackColor = progressBlue;
                }
                // Bar 88 turns blue once the count reaches 88. With 87, bars 88 to 192, 105 bars,
                // stay grey.
                if (main_window.current_project.scenario[main_window.current_project.current_scenario].auto_cal_config.number_of_processes > 87)
                {
                    main_window.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_88.TrackColor = progressBlue;
                }
                if (main_window.current_project.scenario[main_window.current_project.current_scenario].auto_cal_config.number_of_processes > 88)
                {
                    main_window.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_89.TrackColor = progressBlue;
                }
                if (main_window.current_project.scenario[main_window.current_project.current_scenario].auto_cal_config.number_of_processes > 89)
                {
                    main_window.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_90.TrackColor = progressBlue;
                }
                if (main_window.current_project.scenario[main_window.current_project.current_scenario].auto_cal_config.number_of_processes > 90)
                {
                    main_window.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_91.TrackColor = progressBlue;
                }
                if (main_window.current_project.scenario[main_window.current_project.current_scenario].auto_cal_config.number_of_processes > 91)
                {
                    main_window.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_92.TrackColor = progressBlue;
                }
                if (main_window.current_project.scenario[main_window.current_project.current_scenario].auto_cal_config.number_of_processes > 92)
                {
                    main_window.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_93.TrackColor = progressBlue;
                }
                if (main_window.current_project.scenario[main_window.current_project.current_scenario].auto_cal_config.number_of_processes > 93)
                {
                    main_window.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_94.TrackColor = progressBlue;
                }
                if (main_window.current_project.scenario[main_window.current_project.current_scenario].auto_cal_config.number_of_processes > 94)
                {
                    main_window.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_95.TrackColor = progressBlue;
                }
                // A count of 96 splits the bars in half: this test passes and makes bar 96 the
                // last blue bar, while bars 97 to 192 stay grey.
                if (main_window.current_project.scenario[main_window.current_project.current_scenario].auto_cal_config.number_of_processes > 95)
                {
                    main_window.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_96.TrackColor = progressBlue;
                }
                if (main_window.current_project.scenario[main_window.current_project.current_scenario].auto_cal_config.number_of_processes > 96)
                {
                    main_window.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_97.TrackColor = progressBlue;
                }
                if (main_window.current_project.scenario[main_window.current_project.current_scenario].auto_cal_config.number_of_processes > 97)
                {
                    main_window.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_98.TrackColor = progressBlue;
                }
                if (main_window.current_project.scenario[main_window.current_project.current_scenario].auto_cal_config.number_of_processes > 98)
                {
                    main_window.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_99.TrackColor = progressBlue;
                }
                // Bar 100, the first three-digit name, is tested against 99. A count of exactly 99
                // leaves it grey, and 100 turns it blue.
                if (main_window.current_project.scenario[main_window.current_project.current_scenario].auto_cal_config.number_of_processes > 99)
                {
                    // Same brush object as on every other blue bar. Only this bar's TrackColor
                    // changes here.
                    main_window.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_100.TrackColor = progressBlue;
                }
                // Bar 101 is tested against 100. The three-digit names follow the same
                // one-less-than-the-bar-number rule as the two-digit ones.
                if (main_window.current_project.scenario[main_window.current_project.current_scenario].auto_cal_config.number_of_processes > 100)
                {
                    main_window.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_101.TrackColor = progressBlue;
                }
                if (main_window.current_project.scenario[main_window.current_project.current_scenario].auto_cal_config.number_of_processes > 101)
                {
                    main_window.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_102.TrackColor = progressBlue;
                }
                if (main_window.current_project.scenario[main_window.current_project.current_scenario].auto_cal_config.number_of_processes > 102)
                {
                    main_window.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_103.TrackColor = progressBlue;
                }
                if (main_window.current_project.scenario[main_window.current_project.current_scenario].auto_cal_config.number_of_processes > 103)
                {
                    main_window.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_104.TrackColor = progressBlue;
                }
                if (main_window.current_project.scenario[main_window.current_project.current_scenario].auto_cal_config.number_of_processes > 104)
                {
                    main_window.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_105.TrackColor = progressBlue;
                }
                if (main_window.current_project.scenario[main_window.current_project.current_scenario].auto_cal_config.number_of_processes > 105)
                {
                    main_window.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_106.TrackColor = progressBlue;
                }
                if (main_window.current_project.scenario[main_window.current_project.current_scenario].auto_cal_config.number_of_processes > 106)
                {
                    main_window.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_107.TrackColor = progressBlue;
                }
                // Bar 108 becomes blue for counts of 108 and above. A count of 107 leaves it first
                // in the grey tail.
                if (main_window.current_project.scenario[main_window.current_project.current_scenario].auto_cal_config.number_of_processes > 107)
                {
                    main_window.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_108.TrackColor = progressBlue;
                }
                if (main_window.current_project.scenario[main_window.current_project.current_scenario].auto_cal_config.number_of_processes > 108)
                {
                    main_window.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_109.TrackColor = progressBlue;
                }
                if (main_window.current_project.scenario[main_window.current_project.current_scenario].auto_cal_config.number_of_processes > 109)
                {
                    main_window.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_110.TrackColor = progressBlue;
                }
                if (main_window.current_project.scenario[main_window.current_project.current_scenario].auto_cal_config.number_of_processes > 110)
                {
                    main_window.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_111.TrackColor = progressBlue;
                }
                if (main_window.current_project.scenario[main_window.current_project.current_scenario].auto_cal_config.number_of_processes > 111)
                {
                    main_window.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_112.TrackColor = progressBlue;
                }
                if (main_window.current_project.scenario[main_window.current_project.current_scenario].auto_cal_config.number_of_processes > 112)
                {
                    main_window.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_113.TrackColor = progressBlue;
                }
                if (main_window.current_project.scenario[main_window.current_project.current_scenario].auto_cal_config.number_of_processes > 113)
                {
                    main_window.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_114.TrackColor = progressBlue;
                }
                if (main_window.current_project.scenario[main_window.current_project.current_scenario].auto_cal_config.number_of_processes > 114)
                {
                    main_window.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_115.TrackColor = progressBlue;
                }
                // Bar 116 is tested against 115. With 116 processes, 76 bars, 117 to 192, remain
                // grey.
                if (main_window.current_project.scenario[main_window.current_project.current_scenario].auto_cal_config.number_of_processes > 115)
                {
                    main_window.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_116.TrackColor = progressBlue;
                }
                if (main_window.current_project.scenario[main_window.current_project.current_scenario].auto_cal_config.number_of_processes > 116)
                {
                    main_window.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_117.TrackColor = progressBlue;
                }
                if (main_window.current_project.scenario[main_window.current_project.current_scenario].auto_cal_config.number_of_processes > 117)
                {
                    main_window.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_118.TrackColor = progressBlue;
                }
                if (main_window.current_project.scenario[main_window.current_project.current_scenario].auto_cal_config.number_of_processes > 118)
                {
                    main_window.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_119.TrackColor = progressBlue;
                }
                if (main_window.current_project.scenario[main_window.current_project.current_scenario].auto_cal_config.number_of_processes > 119)
                {
                    main_window.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_120.TrackColor = progressBlue;
                }
                if (main_window.current_project.scenario[main_window.current_project.current_scenario].auto_cal_config.number_of_processes > 120)
                {
                    main_window.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_121.TrackColor = progressBlue;
                }
                if (main_window.current_project.scenario[main_window.current_project.current_scenario].auto_cal_config.number_of_processes > 121)
                {
                    main_window.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_122.TrackColor = progressBlue;
                }
                if (main_window.current_project.scenario[main_window.current_project.current_scenario].auto_cal_config.number_of_processes > 122)
                {
                    main_window.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_123.TrackColor = progressBlue;
                }
                // With a count of 124, this is the last passing test and bar 125 stays grey.
                if (main_window.current_project.scenario[main_window.current_project.current_scenario].auto_cal_config.number_of_processes > 123)
                {
                    main_window.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_124.TrackColor = progressBlue;
                }
                if (main_window.current_project.scenario[main_window.current_project.current_scenario].auto_cal_config.number_of_processes > 124)
                {
                    main_window.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_125.TrackColor = progressBlue;
                }
                if (main_window.current_project.scenario[main_window.current_project.current_scenario].auto_cal_config.number_of_processes > 125)
                {
                    main_window.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_126.TrackColor = progressBlue;
                }
                if (main_window.current_project.scenario[main_window.current_project.current_scenario].auto_cal_config.number_of_processes > 126)
                {
                    main_window.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_127.TrackColor = progressBlue;
                }
                if (main_window.current_project.scenario[main_window.current_project.current_scenario].auto_cal_config.number_of_processes > 127)
                {
                    main_window.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_128.TrackColor = progressBlue;
                }
                if (main_window.current_project.scenario[main_window.current_project.current_scenario].auto_cal_config.number_of_processes > 128)
                {
                    main_window.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_129.TrackColor = progressBlue;
                }
                if (main_window.current_project.scenario[main_window.current_project.current_scenario].auto_cal_config.number_of_processes > 129)
                {
                    main_window.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_130.TrackColor = progressBlue;
                }
                if (main_window.current_project.scenario[main_window.current_project.current_scenario].auto_cal_config.number_of_processes > 130)
                {
                    main_window.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_131.TrackColor = progressBlue;
                }
                // Bar 132 needs a count of at least 132. With 131, the blue run stops one bar
                // short of it.
                if (main_window.current_project.scenario[main_window.current_project.current_scenario].auto_cal_config.number_of_processes > 131)
                {
                    main_window.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_132.TrackColor = progressBlue;
                }
                if (main_window.current_project.scenario[main_window.current_project.current_scenario].auto_cal_config.number_of_processes > 132)
                {
                    main_window.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_133.TrackColor = progressBlue;
                }
                if (main_window.current_project.scenario[main_window.current_project.current_scenario].auto_cal_config.number_of_processes > 133)
                {
                    main_window.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_134.TrackColor = progressBlue;
                }
                if (main_window.current_project.scenario[main_window.current_project.current_scenario].auto_cal_config.number_of_processes > 134)
                {
                    main_window.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_135.TrackColor = progressBlue;
                }
                if (main_window.current_project.scenario[main_window.current_project.current_scenario].auto_cal_config.number_of_processes > 135)
                {
                    main_window.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_136.TrackColor = progressBlue;
                }
                if (main_window.current_project.scenario[main_window.current_project.current_scenario].auto_cal_config.number_of_processes > 136)
                {
                    main_window.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_137.TrackColor = progressBlue;
                }
                if (main_window.current_project.scenario[main_window.current_project.current_scenario].auto_cal_config.number_of_processes > 137)
                {
                    main_window.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_138.TrackColor = progressBlue;
                }
                if (main_window.current_project.scenario[main_window.current_project.current_scenario].auto_cal_config.number_of_processes > 138)
                {
                    main_window.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_139.TrackColor = progressBlue;
                }
                // Bar 140 is tested against 139. A count of 140 leaves 52 grey bars after it.
                if (main_window.current_project.scenario[main_window.current_project.current_scenario].auto_cal_config.number_of_processes > 139)
                {
                    main_window.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_140.TrackColor = progressBlue;
                }
                if (main_window.current_project.scenario[main_window.current_project.current_scenario].auto_cal_config.number_of_processes > 140)
                {
                    main_window.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_141.TrackColor = progressBlue;
                }
                if (main_window.current_project.scenario[main_window.current_project.current_scenario].auto_cal_config.number_of_processes > 141)
                {
                    main_window.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_142.TrackColor = progressBlue;
                }
                if (main_window.current_project.scenario[main_window.current_project.current_scenario].auto_cal_config.number_of_processes > 142)
                {
                    main_window.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_143.TrackColor = progressBlue;
                }
                if (main_window.current_project.scenario[main_window.current_project.current_scenario].auto_cal_config.number_of_processes > 143)
                {
                    main_window.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_144.TrackColor = progressBlue;
                }
                if (main_window.current_project.scenario[main_window.current_project.current_scenario].auto_cal_config.number_of_processes > 144)
                {
                    main_window.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_145.TrackColor = progressBlue;
                }
                if (main_window.current_project.scenario[main_window.current_project.current_scenario].auto_cal_config.number_of_processes > 145)
                {
                    main_window.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_146.TrackColor = progressBlue;
                }
                if (main_window.current_project.scenario[main_window.current_project.current_scenario].auto_cal_config.number_of_processes > 146)
                {
                    main_window.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_147.TrackColor = progressBlue;
                }
                // Bar 148 is blue only when the count is 148 or more. At 147 it keeps the grey
                // from the first pass.
                if (main_window.current_project.scenario[main_window.current_project.current_scenario].auto_cal_config.number_of_processes > 147)
                {
                    main_window.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_148.TrackColor = progressBlue;
                }
                if (main_window.current_project.scenario[main_window.current_project.current_scenario].auto_cal_config.number_of_processes > 148)
                {
                    main_window.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_149.TrackColor = progressBlue;
                }
                if (main_window.current_project.scenario[main_window.current_project.current_scenario].auto_cal_config.number_of_processes > 149)
                {
                    main_window.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_150.TrackColor = progressBlue;
                }
                if (main_window.current_project.scenario[main_window.current_project.current_scenario].auto_cal_config.number_of_processes > 150)
                {
                    main_window.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_151.TrackColor = progressBlue;
                }
                if (main_window.current_project.scenario[main_window.current_project.current_scenario].auto_cal_config.number_of_processes > 151)
                {
                    main_window.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_152.TrackColor = progressBlue;
                }
                if (main_window.current_project.scenario[main_window.current_project.current_scenario].auto_cal_config.number_of_processes > 152)
                {
                    main_window.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_153.TrackColor = progressBlue;
                }
                if (main_window.current_project.scenario[main_window.current_project.current_scenario].auto_cal_config.number_of_processes > 153)
                {
                    main_window.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_154.TrackColor = progressBlue;
                }
                if (main_window.current_project.scenario[main_window.current_project.current_scenario].auto_cal_config.number_of_processes > 154)
                {
                    main_window.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_155.TrackColor = progressBlue;
                }
                // Bar 156 is tested against 155. A count of 156 leaves bars 157 to 192, 36 bars,
                // grey.
                if (main_window.current_project.scenario[main_window.current_project.current_scenario].auto_cal_config.number_of_processes > 155)
                {
                    main_window.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_156.TrackColor = progressBlue;
                }
                if (main_window.current_project.scenario[main_window.current_project.current_scenario].auto_cal_config.number_of_processes > 156)
                {
                    main_window.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_157.TrackColor = progressBlue;
                }
                if (main_window.current_project.scenario[main_window.current_project.current_scenario].auto_cal_config.number_of_processes > 157)
                {
                    main_window.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_158.TrackColor = progressBlue;
                }
                if (main_window.current_project.scenario[main_window.current_project.current_scenario].auto_cal_config.number_of_processes > 158)
                {
                    main_window.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_159.TrackColor = progressBlue;
                }
                if (main_window.current_project.scenario[main_window.current_project.current_scenario].auto_cal_config.number_of_processes > 159)
                {
                    main_window.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_160.TrackColor = progressBlue;
                }
                if (main_window.current_project.scenario[main_window.current_project.current_scenario].auto_cal_config.number_of_processes > 160)
                {
                    main_window.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_161.TrackColor = progressBlue;
                }
                if (main_window.current_project.scenario[main_window.current_project.current_scenario].auto_cal_config.number_of_processes > 161)
                {
                    main_window.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_162.TrackColor = progressBlue;
                }
                if (main_window.current_project.scenario[main_window.current_project.current_scenario].auto_cal_config.number_of_processes > 162)
                {
                    main_window.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_163.TrackColor = progressBlue;
                }
                // Bar 164 joins the blue run once the count reaches 164. With 163 it stays grey
                // along with the 28 bars after it.
                if (main_window.current_project.scenario[main_window.current_project.current_scenario].auto_cal_config.number_of_processes > 163)
                {
                    main_window.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_164.TrackColor = progressBlue;
                }
                if (main_window.current_project.scenario[main_window.current_project.current_scenario].auto_cal_config.number_of_processes > 164)
                {
                    main_window.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_165.TrackColor = progressBlue;
                }
                if (main_window.current_project.scenario[main_window.current_project.current_scenario].auto_cal_config.number_of_processes > 165)
                {
                    main_window.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_166.TrackColor = progressBlue;
                }
                if (main_window.current_project.scenario[main_window.current_project.current_scenario].auto_cal_config.number_of_processes > 166)
                {
                    main_window.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_167.TrackColor = progressBlue;
                }
                if (main_window.current_project.scenario[main_window.current_project.current_scenario].auto_cal_config.number_of_processes > 167)
                {
                    main_window.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_168.TrackColor = progressBlue;
                }
                if (main_window.current_project.scenario[main_window.current_project.current_scenario].auto_cal_config.number_of_processes > 168)
                {
                    main_window.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_169.TrackColor = progressBlue;
                }
                if (main_window.current_project.scenario[main_window.current_project.current_scenario].auto_cal_config.number_of_processes > 169)
                {
                    main_window.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_170.TrackColor = progressBlue;
                }
                if (main_window.current_project.scenario[main_window.current_project.current_scenario].auto_cal_config.number_of_processes > 170)
                {
                    main_window.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_171.TrackColor = progressBlue;
                }
                // Bar 172 is tested against 171. A count of 172 leaves 20 grey bars at the end.
                if (main_window.current_project.scenario[main_window.current_project.current_scenario].auto_cal_config.number_of_processes > 171)
                {
                    main_window.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_172.TrackColor = progressBlue;
                }
                if (main_window.current_project.scenario[main_window.current_project.current_scenario].auto_cal_config.number_of_processes > 172)
                {
                    main_window.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_173.TrackColor = progressBlue;
                }
                if (main_window.current_project.scenario[main_window.current_project.current_scenario].auto_cal_config.number_of_processes > 173)
                {
                    main_window.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_174.TrackColor = progressBlue;
                }
                if (main_window.current_project.scenario[main_window.current_project.current_scenario].auto_cal_config.number_of_processes > 174)
                {
                    main_window.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_175.TrackColor = progressBlue;
                }
                if (main_window.current_project.scenario[main_window.current_project.current_scenario].auto_cal_config.number_of_processes > 175)
                {
                    main_window.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_176.TrackColor = progressBlue;
                }
                if (main_window.current_project.scenario[main_window.current_project.current_scenario].auto_cal_config.number_of_processes > 176)
                {
                    main_window.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_177.TrackColor = progressBlue;
                }
                if (main_window.current_project.scenario[main_window.current_project.current_scenario].auto_cal_config.number_of_processes > 177)
                {
                    main_window.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_178.TrackColor = progressBlue;
                }
                if (main_window.current_project.scenario[main_window.current_project.current_scenario].auto_cal_config.number_of_processes > 178)
                {
                    main_window.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_179.TrackColor = progressBlue;
                }
                // Bar 180 turns blue for counts of 180 and up. With 179 it is the first of 13 grey
                // bars.
                if (main_window.current_project.scenario[main_window.current_project.current_scenario].auto_cal_config.number_of_processes > 179)
                {
                    main_window.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_180.TrackColor = progressBlue;
                }
                if (main_window.current_project.scenario[main_window.current_project.current_scenario].auto_cal_config.number_of_processes > 180)
                {
                    main_window.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_181.TrackColor = progressBlue;
                }
                if (main_window.current_project.scenario[main_window.current_project.current_scenario].auto_cal_config.number_of_processes > 181)
                {
                    main_window.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_182.TrackColor = progressBlue;
                }
                if (main_window.current_project.scenario[main_window.current_project.current_scenario].auto_cal_config.number_of_processes > 182)
                {
                    main_window.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_183.TrackColor = progressBlue;
                }
                if (main_window.current_project.scenario[main_window.current_project.current_scenario].auto_cal_config.number_of_processes > 183)
                {
                    main_window.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_184.TrackColor = progressBlue;
                }
                if (main_window.current_project.scenario[main_window.current_project.current_scenario].auto_cal_config.number_of_processes > 184)
                {
                    main_window.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_185.TrackColor = progressBlue;
                }
                if (main_window.current_project.scenario[main_window.current_project.current_scenario].auto_cal_config.number_of_processes > 185)
                {
                    main_window.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_186.TrackColor = progressBlue;
                }
                if (main_window.current_project.scenario[main_window.current_project.current_scenario].auto_cal_config.number_of_processes > 186)
                {
                    main_window.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_187.TrackColor = progressBlue;
                }
                // Bar 188 is tested against 187. A count of 188 leaves only bars 189 to 192 grey.
                if (main_window.current_project.scenario[main_window.current_project.current_scenario].auto_cal_config.number_of_processes > 187)
                {
                    main_window.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_188.TrackColor = progressBlue;
                }
                if (main_window.current_project.scenario[main_window.current_project.current_scenario].auto_cal_config.number_of_processes > 188)
                {
                    main_window.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_189.TrackColor = progressBlue;
                }
                if (main_window.current_project.scenario[main_window.current_project.current_scenario].auto_cal_config.number_of_processes > 189)
                {
                    main_window.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_190.TrackColor = progressBlue;
                }
                // Bar 191 is tested against 190. A count of exactly 191 makes every bar except 192
                // blue.
                if (main_window.current_project.scenario[main_window.current_project.current_scenario].auto_cal_config.number_of_processes > 190)
                {
                    main_window.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_191.TrackColor = progressBlue;
                }
                // Last test, greater than 191, so bar 192 is blue only with 192 or more processes.
                // Any larger count, say 250, gives the same result as 192, since no bar exists
                // past this one.
                if (main_window.current_project.scenario[main_window.current_project.current_scenario].auto_cal_config.number_of_processes > 191)
                {
                    // After this the lambda returns and the outer Invoke unblocks the caller. With
                    // a count of 0 or below, this and every other blue assignment were skipped and
                    // all 192 bars stay grey.
                    main_window.uiCalibration.uiCalibrationAutomatic.uiProgress.ui_progress_process_192.TrackColor = progressBlue;
                }
            }));
        }
    }
}
