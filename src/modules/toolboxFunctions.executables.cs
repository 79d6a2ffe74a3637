/*
 * Builds the text of the print.prt file from the selected scenario of a project and loads the list
 * of available executables from a comma-separated file under the application's assets folder. The
 * print text is produced in one pass and returned as a string, so a caller must write it to disk.
 * The executable list comes back as an ObservableCollection. That collection is empty when the csv
 * file is absent, and in that case a dialog has already been shown to the user.
 */
using System;
using System.IO;
using System.Collections.ObjectModel;

namespace SWATPlusToolbox.modules
{
    public static partial class toolboxFunctions
    {
        /// <summary>
        /// Returns the full print.prt content for current_, reading every flag from
        /// current_.scenario[current_.current_scenario]. It has no side effects: nothing is written
        /// to disk and no state is changed, so it can be called repeatedly, for example for preview
        /// and then save. The layout is fixed-width, with values placed under hand-aligned headers.
        /// Any change to the spacing in a row moves its values relative to the header above it.
        /// </summary>
        public static string print_prt_file(dataStructures.project current_)
        {
            string this_text = $"print.prt: written by  " +
                $"{settings.currentSettings.versionName} {settings.currentSettings.majorVersion}.{settings.currentSettings.minorVersion}.{settings.currentSettings.microVersion} - " +
                $"{DateTime.Now.Year}/{DateTime.Now.Month}/{DateTime.Now.Day} {DateTime.Now.Hour}:{DateTime.Now.Minute}:{DateTime.Now.Second}{Environment.NewLine}" +
                $"nyskip   day_start    yrc_start   day_end   yrc_end   interval                                     {Environment.NewLine}" +
                $"{current_.scenario[current_.current_scenario].run_options.run_warmup}        0            0           0         0         0{Environment.NewLine}" +
                $"aa_int_cnt                                                                                         {Environment.NewLine}" +
                $"0                                                                                                  {Environment.NewLine}" +
                $"csvout    dbout         cdfout{Environment.NewLine}" +
                $"{(current_.scenario[current_.current_scenario].run_options.print_csv ? "y" : "n")}         n             n{Environment.NewLine}" +
                $"soilout   mgtout     hydcon      fdcout{Environment.NewLine}" +
                $"n         y          n           n{Environment.NewLine}" +
                $"objects           daily     monthly        yearly          avann{Environment.NewLine}" +
                $"basin_wb              {(current_.scenario[current_.current_scenario].print_settings.wb_basin.daily ? "y" : "n")}           {(current_.scenario[current_.current_scenario].print_settings.wb_basin.monthly ? "y" : "n")}             {(current_.scenario[current_.current_scenario].print_settings.wb_basin.yearly ? "y" : "n")}              {(current_.scenario[current_.current_scenario].print_settings.wb_basin.annual_average ? "y" : "y")}{Environment.NewLine}" +
                $"basin_nb              {(current_.scenario[current_.current_scenario].print_settings.nut_basin.daily ? "y" : "n")}           {(current_.scenario[current_.current_scenario].print_settings.nut_basin.monthly ? "y" : "n")}             {(current_.scenario[current_.current_scenario].print_settings.nut_basin.yearly ? "y" : "n")}              {(current_.scenario[current_.current_scenario].print_settings.nut_basin.annual_average ? "y" : "y")}{Environment.NewLine}"+
                $"basin_ls              {(current_.scenario[current_.current_scenario].print_settings.nut_basin.daily ? "y" : "n")}           {(current_.scenario[current_.current_scenario].print_settings.nut_basin.monthly ? "y" : "n")}             {(current_.scenario[current_.current_scenario].print_settings.nut_basin.yearly ? "y" : "n")}              {(current_.scenario[current_.current_scenario].print_settings.nut_basin.annual_average ? "y" : "y")}{Environment.NewLine}" +
                $"basin_pw              {(current_.scenario[current_.current_scenario].print_settings.plt_basin.daily ? "y" : "n")}           {(current_.scenario[current_.current_scenario].print_settings.plt_basin.monthly ? "y" : "n")}             {(current_.scenario[current_.current_scenario].print_settings.plt_basin.yearly ? "y" : "n")}              {(current_.scenario[current_.current_scenario].print_settings.plt_basin.annual_average ? "y" : "y")}{Environment.NewLine}"+
                $"basin_aqu             {(current_.scenario[current_.current_scenario].print_settings.aquifer.daily ? "y" : "n")}           {(current_.scenario[current_.current_scenario].print_settings.aquifer.monthly ? "y" : "n")}             {(current_.scenario[current_.current_scenario].print_settings.aquifer.yearly ? "y" : "n")}              {(current_.scenario[current_.current_scenario].print_settings.aquifer.annual_average ? "y" : "y")}{Environment.NewLine}" +
                $"basin_res             n           n             n              y{Environment.NewLine}" +
                $"basin_cha             n           n             n              y{Environment.NewLine}" +
                $"basin_sd_cha          {(current_.scenario[current_.current_scenario].print_settings.wb_basin.daily ? "y" : current_.scenario[current_.current_scenario].print_settings.nut_basin.daily ? "y" : "n")}           {(current_.scenario[current_.current_scenario].print_settings.wb_basin.monthly ? "y" : current_.scenario[current_.current_scenario].print_settings.nut_basin.monthly ? "y" : "n")}             {(current_.scenario[current_.current_scenario].print_settings.wb_basin.yearly ? "y" : current_.scenario[current_.current_scenario].print_settings.nut_basin.yearly ? "y" : "n")}              {(current_.scenario[current_.current_scenario].print_settings.wb_basin.annual_average ? "y" : current_.scenario[current_.current_scenario].print_settings.nut_basin.annual_average ? "y" : "n")}{Environment.NewLine}" +
                $"basin_psc             n           n             n              y{Environment.NewLine}" +
                $"region_wb             n           n             n              y{Environment.NewLine}" +
                $"region_nb             n           n             n              y{Environment.NewLine}" +
                $"region_ls             n           n             n              y{Environment.NewLine}" +
                $"region_pw             n           n             n              y{Environment.NewLine}" +
                $"region_aqu            n           n             n              y{Environment.NewLine}" +
                $"region_res            n           n             n              y{Environment.NewLine}" +
                $"region_sd_cha         n           n             n              y{Environment.NewLine}" +
                $"region_psc            n           n             n              y{Environment.NewLine}" +
                $"water_allo            n           n             n              y{Environment.NewLine}" +
                $"lsunit_wb             {(current_.scenario[current_.current_scenario].print_settings.wb_lsu.daily ? "y" : "n")}           {(current_.scenario[current_.current_scenario].print_settings.wb_lsu.monthly ? "y" : "n")}             {(current_.scenario[current_.current_scenario].print_settings.wb_lsu.yearly ? "y" : "n")}              {(current_.scenario[current_.current_scenario].print_settings.wb_lsu.annual_average ? "y" : "y")}{Environment.NewLine}" +
                $"lsunit_nb             {(current_.scenario[current_.current_scenario].print_settings.nut_lsu.daily ? "y" : "n")}           {(current_.scenario[current_.current_scenario].print_settings.nut_lsu.monthly ? "y" : "n")}             {(current_.scenario[current_.current_scenario].print_settings.nut_lsu.yearly ? "y" : "n")}              {(current_.scenario[current_.current_scenario].print_settings.nut_lsu.annual_average ? "y" : "y")}{Environment.NewLine}"+
                $"lsunit_ls             {(current_.scenario[current_.current_scenario].print_settings.nut_lsu.daily ? "y" : "n")}           {(current_.scenario[current_.current_scenario].print_settings.nut_lsu.monthly ? "y" : "n")}             {(current_.scenario[current_.current_scenario].print_settings.nut_lsu.yearly ? "y" : "n")}              {(current_.scenario[current_.current_scenario].print_settings.nut_lsu.annual_average ? "y" : "y")}{Environment.NewLine}" +
                $"lsunit_pw             {(current_.scenario[current_.current_scenario].print_settings.plt_lsu.daily ? "y" : "n")}           {(current_.scenario[current_.current_scenario].print_settings.plt_lsu.monthly ? "y" : "n")}             {(current_.scenario[current_.current_scenario].print_settings.plt_lsu.yearly ? "y" : "n")}              {(current_.scenario[current_.current_scenario].print_settings.plt_lsu.annual_average ? "y" : "y")}{Environment.NewLine}"+
                $"hru_wb                {(current_.scenario[current_.current_scenario].print_settings.wb_hru.daily ? "y" : "n")}           {(current_.scenario[current_.current_scenario].print_settings.wb_hru.monthly ? "y" : "n")}             {(current_.scenario[current_.current_scenario].print_settings.wb_hru.yearly ? "y" : "n")}              {(current_.scenario[current_.current_scenario].print_settings.wb_hru.annual_average ? "y" : "y")}{Environment.NewLine}"+
                $"hru_nb                {(current_.scenario[current_.current_scenario].print_settings.nut_hru.daily ? "y" : "n")}           {(current_.scenario[current_.current_scenario].print_settings.nut_hru.monthly ? "y" : "n")}             {(current_.scenario[current_.current_scenario].print_settings.nut_hru.yearly ? "y" : "n")}              {(current_.scenario[current_.current_scenario].print_settings.nut_hru.annual_average ? "y" : "y")}{Environment.NewLine}"+
                $"hru_ls                {(current_.scenario[current_.current_scenario].print_settings.nut_hru.daily ? "y" : "n")}           {(current_.scenario[current_.current_scenario].print_settings.nut_hru.monthly ? "y" : "n")}             {(current_.scenario[current_.current_scenario].print_settings.nut_hru.yearly ? "y" : "n")}              {(current_.scenario[current_.current_scenario].print_settings.nut_hru.annual_average ? "y" : "y")}{Environment.NewLine}" +
                $"hru_pw                {(current_.scenario[current_.current_scenario].print_settings.plt_hru.daily ? "y" : "n")}           {(current_.scenario[current_.current_scenario].print_settings.plt_hru.monthly ? "y" : "n")}             {(current_.scenario[current_.current_scenario].print_settings.plt_hru.yearly ? "y" : "n")}              {(current_.scenario[current_.current_scenario].print_settings.plt_hru.annual_average ? "y" : "y")}{Environment.NewLine}" +
                $"hru-lte_wb            n           n             n              y{Environment.NewLine}" +
                $"hru-lte_nb            n           n             n              y{Environment.NewLine}" +
                $"hru-lte_ls            n           n             n              y{Environment.NewLine}" +
                $"hru-lte_pw            n           n             n              y{Environment.NewLine}" +
                $"channel               {(current_.scenario[current_.current_scenario].print_settings.channel.daily ? "y" : "n")}           {(current_.scenario[current_.current_scenario].print_settings.channel.monthly ? "y" : "n")}             {(current_.scenario[current_.current_scenario].print_settings.channel.yearly ? "y" : "n")}              {(current_.scenario[current_.current_scenario].print_settings.channel.annual_average ? "y" : "y")}{Environment.NewLine}" +
                $"channel_sd            {(current_.scenario[current_.current_scenario].print_settings.channel.daily ? "y" : "n")}           {(current_.scenario[current_.current_scenario].print_settings.channel.monthly ? "y" : "n")}             {(current_.scenario[current_.current_scenario].print_settings.channel.yearly ? "y" : "n")}              {(current_.scenario[current_.current_scenario].print_settings.channel.annual_average ? "y" : "y")}{Environment.NewLine}" +
                $"aquifer               {(current_.scenario[current_.current_scenario].print_settings.aquifer.daily ? "y" : "n")}           {(current_.scenario[current_.current_scenario].print_settings.aquifer.monthly ? "y" : "n")}             {(current_.scenario[current_.current_scenario].print_settings.aquifer.yearly ? "y" : "n")}              {(current_.scenario[current_.current_scenario].print_settings.aquifer.annual_average ? "y" : "y")}{Environment.NewLine}" +
                $"reservoir             {(current_.scenario[current_.current_scenario].print_settings.reservoir.daily ? "y" : "n")}           {(current_.scenario[current_.current_scenario].print_settings.reservoir.monthly ? "y" : "n")}             {(current_.scenario[current_.current_scenario].print_settings.reservoir.yearly ? "y" : "n")}              {(current_.scenario[current_.current_scenario].print_settings.reservoir.annual_average ? "y" : "y")}{Environment.NewLine}"+
                $"recall                n           n             n              y{Environment.NewLine}" +
                $"hyd                   n           n             n              y{Environment.NewLine}" +
                $"ru                    n           n             n              y{Environment.NewLine}" +
                $"pest                  n           n             n              y{Environment.NewLine}" +
                $"basin_salt            n           n             n              y{Environment.NewLine}" +
                $"hru_salt              n           n             n              y{Environment.NewLine}" +
                $"ru_salt               n           n             n              y{Environment.NewLine}" +
                $"aqu_salt              n           n             n              y{Environment.NewLine}" +
                $"channel_salt          n           n             n              y{Environment.NewLine}" +
                $"res_salt              n           n             n              y{Environment.NewLine}" +
                $"wetland_salt          n           n             n              y{Environment.NewLine}" +
                $"basin_cs              n           n             n              y{Environment.NewLine}" +
                $"hru_cs                n           n             n              y{Environment.NewLine}" +
                $"ru_cs                 n           n             n              y{Environment.NewLine}" +
                $"aqu_cs                n           n             n              y{Environment.NewLine}" +
                $"channel_cs            n           n             n              y{Environment.NewLine}" +
                $"res_cs                n           n             n              y{Environment.NewLine}" +
                $"wetland_cs            n           n             n              y{Environment.NewLine}";

            // The string is returned to the caller, which owns where and how it is saved.
            return this_text;
        }

        /// <summary>
        /// Reads exes.csv and turns each line into an available_exe, keeping the file's line order.
        /// No filtering is applied. Duplicate lines produce duplicate entries, and fields past the
        /// second are ignored.
        /// </summary>
        public static ObservableCollection<dataStructures.available_exe> loadAvailableExecutables()
        {
            // The collection is created first so that the missing-file branch and the normal path
            // return the same kind of object. An empty result therefore means either that the file
            // is missing or that it has no lines.
            ObservableCollection<dataStructures.available_exe> tmp = new ObservableCollection<dataStructures.available_exe>();

            // The path is built by appending a verbatim literal to AppBaseDirectory. Inside @"..."
            // each \\ is two backslash characters, not an escaped single one. The same
            // concatenation is repeated in the existence check, the dialog text and the read, so
            // all three must be changed together if the location moves.
            if (!File.Exists(settings.AppBaseDirectory + @"\\assets\\executables\\exes.csv"))
            {
                // The user is told about the missing file, with the full path on a second line,
                // before the empty collection goes back. Callers therefore do not need to report
                // the missing file again.
                showInfoDialog("File is missing: you have no defined executables" + Environment.NewLine + settings.AppBaseDirectory + @"\\assets\\executables\\exes.csv", "Critical Error!", "error", "ok");
                // This early return means read_from is never called on a path known to be absent.
                return tmp;
            }

            // Each string yielded by read_from is treated as one record. A blank line or a header
            // line is handled the same way as a data line.
            foreach(string this_ in read_from(settings.AppBaseDirectory + @"\\assets\\executables\\exes.csv"))
            {
                // Field 0 is the display name. Fields are not trimmed, so spaces around a comma
                // stay part of the value. For the line "name A, file.exe", the name is "name A"
                // and the file becomes " file.exe" with a leading space.
                string this_name = this_.Split(",")[0];
                // Field 1 is the executable's file name. If a line has no comma, Split returns a
                // single element and indexing [1] throws IndexOutOfRangeException. That exception
                // ends the whole load, because nothing here catches it.
                string this_exe = this_.Split(",")[1];

                // The csv column order is name first, then executable, which is the reverse of the
                // property order in this initializer. So the first csv field becomes version_name
                // and the second becomes file_name.
                tmp.Add(new dataStructures.available_exe
                {
                    file_name = this_exe,
                    version_name = this_name,
                });
            }

            // The returned collection is new on every call. Callers that bind to it get a fresh
            // instance rather than an updated one.
            return tmp;
        }
    }
}
