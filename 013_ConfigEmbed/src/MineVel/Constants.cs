using System;

namespace MineVel
{
    public class Constants
    {
        /// <summary>
        /// Calculate the density of air between two points at two temperatures
        /// using an ideal gas assumption for dry air plus the water vapor
        /// partial density from the Magnus saturation vapor pressure formula,
        /// and average the interior and exterior results. Each density is
        /// scaled for the change in pressure attributable to the difference
        /// in elevation.[kg/m^3]
        /// </summary>
        /// <param name="T_in">double: Interior temperature[C]</param>
        /// <param name="T_out">double: Exterior temperature[C]</param>
        /// <param name="RH_in">double: interior relative humidity[%]</param>
        /// <param name="RH_out">double: exterior relative humidity[%]</param>
        /// <param name="h">double: Change in elevation, exterior to interior[m]</param>
        /// <returns>double: density of air between two points at two temperatures[kg/m^3]</returns>
        public static double calc_rho_air(double T_in, double T_out, double RH_in, double RH_out, double h)
        {
            double r_air = 287.058;  // specific gas constant of dry air, J/(kg K)
            double r_h2o = 461.495;  // specific gas constant of water vapor, J/(kg K)
            double p_in = 101325;  // static pressure of interior air in Pa (+ is up)
            double p_out = 101325;  // static pressure of exterior air in Pa (+ is up)

            // P_w = (saturation vapor pressure (Pa) x % RH), Magnus formula per
            // http://en.wikipedia.org/wiki/Vapour_pressure_of_water
            double p_w_in = (RH_in / 100.0) * 610.78 * Math.Pow(10, (7.5 * T_in) / (T_in + 237.3));
            double p_w_out = (RH_out / 100.0) * 610.78 * Math.Pow(10, (7.5 * T_out) / (T_out + 237.3));
            double T_K_in = T_in + 273.15;  // convert to Kelvin
            double T_K_out = T_out + 273.15;  // convert to Kelvin

            double dry_air_density_in = ((p_in - p_w_in) / (r_air * T_K_in) + p_w_in / (r_h2o * T_K_in));  // kg/m^3
            double dry_air_density_out = ((p_out - p_w_out) / (r_air * T_K_out) + p_w_out / (r_h2o * T_K_out));  // kg/m^3

            // Add density change due to change in pressure, attributable to change in elevation
            dry_air_density_in *= Math.Exp((-1 * h) / 10400);
            dry_air_density_out *= Math.Exp((-1 * h) / 10400);

            // average of interior & exterior densities
            double rho = (dry_air_density_in + dry_air_density_out) / 2;

            return rho;  // kg/m^3
        }

        /// <summary>
        /// Calculates the kinematic viscosity of air between two points at two
        /// temperatures, and averages the result [m^2/s]; the dynamic viscosity
        /// of the gas (kg/ms) is divided by density to give kinematic viscosity (m^2/s)
        /// </summary>
        /// <param name="T_in">double: interior temperature[C]</param>
        /// <param name="T_out">double: exterior temperature[C]</param>
        /// <param name="rho">double: ambient air density[kg/m3] - from calc_rho_air</param> 
	    /// <returns>double: Air kinematic viscosity between two points in m^2/s</returns>
        public static double calc_nu_air(double T_in, double T_out, double rho)
        {
            /*
             * First, obtain dynamic viscosity of gas (kg/ms) kinematic viscosity = m^2/s.  From Eqaution of Fluid Flow to Determine Self Cooling Coefficient, equation 12.  L_ff2v
             *   
             * Variable translations-
             *
             * p = a_p(T/T_ap)^(3/2)*(T_ap+C_p)/(T+C_p);
             * nu = p/rho;
             *
             * a_p = 1.716*10^-5;  " This is the initial reference viscosity" (N*s)/m^2
             * T_ap = 273.15;      " This is the initial reference temperature" K
             * C_p = 113;          " This is an effective temperature, intrinsic to the gas, called the Sutherland constant" K
             * 
             * Constants taken from Cengel, Fundamentals, Table A-11 page 817 and units adjusted accordingly. For air you may also found rough approximation based on a fit to an integral of the experimental data as nu = 1.458E-6 T^1.5/( T + 110) (T in Kelvin).
             *
             * approximate correlation for viscosity of air between two temperatures
             */

            double a_p = 1.716e-5;
            double T_ap = 273.15;
            double C_p = 113;
            double T_in_K = T_in + 273.15;
            double T_out_K = T_out + 273.15;
            double nu_in = a_p * (Math.Pow(T_in_K / T_ap, 1.5) * (T_ap + C_p) / (T_in_K + C_p));
            double nu_out = a_p * (Math.Pow(T_out_K / T_ap, 1.5) * (T_ap + C_p) / (T_out_K + C_p));

            nu_in /= rho;  // m^2/s
            nu_out /= rho;  // m^2/s
            double nu = (nu_in + nu_out) / 2;  // assumed arithmetic average according to xu 2017, pp 105

            return nu;  // m^2/s
        }

        /// <summary>
        /// Calculate the density of liquid water between two points at two
        /// temperatures, and averages the result.
        /// </summary>
        /// <param name="T_in">double: Interior temperature[C]</param>
        /// <param name="T_out">double: Exterior temperature[C]</param>
        /// <returns>double: liquid water density between two points at two temperatures[kg/m^3]</returns>
        public static double calc_rho_water(double T_in, double T_out)
        {
            double a = 999.83311;
            double b = 0.0752;
            double c = -0.0089;
            double d = 7.36413e-5;
            double e = 4.74639e-7;
            double f = 1.34888e-9;
            double rho_in = a + b * T_in + c * Math.Pow(T_in, 2) + d * Math.Pow(T_in, 3) + e * Math.Pow(T_in, 4) + f * Math.Pow(T_in, 5);
            double rho_out = a + b * T_out + c * Math.Pow(T_out, 2) + d * Math.Pow(T_out, 3) + e * Math.Pow(T_out, 4) + f * Math.Pow(T_out, 5);
            double rho = (rho_in + rho_out) / 2;  // average of in and out
            return rho;  // kg/m^3
        }

        /// <summary>
        /// Calculate kinematic viscosity of water between two points at two
        /// temperatures.
        /// </summary>
        /// <param name="T_in">double: Interior temperature[C]</param>
        /// <param name="T_out">double: Exterior temperature[C]</param>
        /// <param name="rho">double: density [kg/m^3] - from calc_rho_water</param>
        /// <returns>double: water kinematic viscosity between two points at two temperatures[m^2/s]</returns>
        public static double calc_nu_water(double T_in, double T_out, double rho)
        {
            /*
             * Table A.8, pg 813 shows an approximation of the dynamic viscosity for liquid phases. collect coefficients per page 810
             */
            double nu_o = 1.856e-14;
            double A = 4209;
            double B = 0.04527;
            double C = -3.376e-5;

            // Covert both temperatures to K for use in correlation
            double T_in_K = T_in + 273.15;
            double T_out_K = T_out + 273.15;

            // Calculate dynamic (absolute) viscosity of water
            double nu_eff_in = nu_o * Math.Exp(A / T_in_K + B * T_in_K + C * T_in_K * T_in_K);
            double nu_eff_out = nu_o * Math.Exp(A / T_out_K + B * T_out_K + C * T_out_K * T_out_K);

            // Divide by density to obtain kinematic viscosity
            double nu_in = nu_eff_in / rho;
            double nu_out = nu_eff_out / rho;
            double nu = (nu_in + nu_out) / 2;  // average

            return nu;  // m^2/s
        }
    }
}
